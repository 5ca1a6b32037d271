/*
 * Posts two form-encoded requests, an SMS send and then a balance query, to an HTTP interface and
 * prints each raw response body. Both requests carry the same authentication fields: a millisecond
 * timestamp and an access token that is the uppercase hex MD5 of that timestamp followed by the
 * password. Main runs the send, then the query, then waits for a line of input.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using unirest_net.http;

namespace SmsDemo
{
    class Program
    {
        /// <summary>
        /// The endpoint name is appended directly, so the host value must end with a slash.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("SMS_HOST") ?? "http://203.0.113.10:8001/interface/";
        private const string Name = "YOUR_ACCOUNT";
        private const string Password = "YOUR_PASSWORD";

        static void Main(string[] args)
        {
            SendSms();
            QueryBalance();
            // Blocks until Enter so both printed results stay visible.
            Console.ReadLine();
        }

        public static void SendSms()
        {
            var requestUrl = $"{Host}sendSms";
            var timeStamp = ConvertDateTime().ToString();
            // The token hashes the exact timestamp string placed in the body, so both must come
            // from the same value.
            var accessToken = Md5Encrypt(timeStamp + Password);

            var result = Unirest.post(requestUrl)
                .header("Content-Type", "application/x-www-form-urlencoded")
                .body(string.Format("account={0}&password={1}&timestamp={2}&access_token={3}&receiver=13900000000&smscontent={4}&extcode=0",
                    Uri.EscapeDataString(Name),
                    Uri.EscapeDataString(Password),
                    timeStamp,
                    accessToken,
                    Uri.EscapeDataString("你好，请到门卫室拿快递,中通。")))
                .asString();

            Console.WriteLine("发送短信结果：" + result.Body);
        }

        public static void QueryBalance()
        {
            var requestUrl = $"{Host}queryBalance";
            var timeStamp = ConvertDateTime().ToString();
            var accessToken = Md5Encrypt(timeStamp + Password);

            var result = Unirest.post(requestUrl)
                .header("Content-Type", "application/x-www-form-urlencoded")
                .body(string.Format("account={0}&password={1}&timestamp={2}&access_token={3}",
                    Uri.EscapeDataString(Name),
                    Uri.EscapeDataString(Password),
                    timeStamp,
                    accessToken))
                .asString();

            Console.WriteLine("余额查询结果：" + result.Body);
        }
        public static long ConvertDateTime()
        {
            // Converting the epoch to local time matches it to DateTime.Now, so the difference is
            // Unix time in milliseconds, truncated by the cast.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

            return (long)(DateTime.Now - startTime).TotalMilliseconds;
        }

        public static string Md5Encrypt(string input)
        {
            var md5 = new MD5CryptoServiceProvider();
            byte[] bytValue = Encoding.UTF8.GetBytes(input);
            byte[] bytMd5 = md5.ComputeHash(bytValue);
            md5.Dispose();
            // BitConverter gives uppercase pairs joined by dashes, such as "0A-1B"; removing the
            // dashes leaves 32 hex characters.
            return BitConverter.ToString(bytMd5).Replace("-", "");
        }
    }
}
