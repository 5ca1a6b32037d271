# Stand-in for the SMS gateway's HTTP interface (the real server can't be had here).
# Usage: python3 stubs/sms_gateway.py PORT  (listens on 127.0.0.1; balance kept in memory)
import hashlib, json, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qsl

ACCOUNT, PASSWORD = "YOUR_ACCOUNT", "YOUR_PASSWORD"
balance = 100


class Gateway(BaseHTTPRequestHandler):
    def do_POST(self):
        global balance
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        form = dict(parse_qsl(body.decode("utf-8")))
        token = hashlib.md5((form.get("timestamp", "") + PASSWORD).encode()).hexdigest().upper()
        if form.get("account") != ACCOUNT or form.get("access_token") != token:
            answer = {"code": 1, "msg": "鉴权失败"}
        elif self.path.endswith("/interface/queryBalance"):
            answer = {"code": 0, "balance": balance}
        elif self.path.endswith("/interface/sendSms"):
            balance -= 1
            answer = {"code": 0, "receiver": form.get("receiver")}
        else:
            return self.send_error(404)
        data = json.dumps(answer, ensure_ascii=False).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


HTTPServer(("127.0.0.1", int(sys.argv[1])), Gateway).serve_forever()
