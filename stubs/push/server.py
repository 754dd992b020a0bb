#!/usr/bin/env python3
"""Stand-in for the push server (the work-order system that sends the overtime text messages).

It answers GET /WorkOrder/SmsOverTime with a plain "OK" and logs every request it gets, one line
each, to stdout. Usage: server.py [port] (default 8889), bound to 127.0.0.1 only.
"""
import sys
from datetime import datetime
from http.server import BaseHTTPRequestHandler, HTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        print(f"{datetime.now():%Y-%m-%d %H:%M:%S} push server got GET {self.path}", flush=True)
        found = self.path == "/WorkOrder/SmsOverTime"
        body = b"OK" if found else b"Not Found"
        self.send_response(200 if found else 404)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


port = int(sys.argv[1]) if len(sys.argv) > 1 else 8889
print(f"push server stand-in listening on http://127.0.0.1:{port}", flush=True)
HTTPServer(("127.0.0.1", port), Handler).serve_forever()
