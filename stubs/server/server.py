#!/usr/bin/env python3
"""Stand-in for the program's servers, for running and testing here. It is not the real
cloud library, update or licence server.

It listens on 127.0.0.1 (port from the first argument, default 18080) and serves the folder
given as the second argument (default: this folder). It is reached by
starting the program with http_proxy=http://127.0.0.1:PORT, so requests arrive with the
program's own host names, which are ignored.

- GET  /CloudLib/..., /qaCloudLib/..., /Release/...: the files under this folder by URL path;
  a list.txt is made for every directory from its entries (one a line, list.txt left out).
- POST .../mivoza/software/user/login: every login is refused.
- POST .../api/paypal/...: every purchase is answered unpaid.
- GET  .../v1/api/software/query-product-info?product=P: the prices of P from prices.json.
Every licence answer is JSON with "result" (0 success, 1 error) and "message".
"""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

ROOT = os.path.dirname(os.path.abspath(__file__))
if len(sys.argv) > 2:
    ROOT = os.path.abspath(sys.argv[2])
SERVED = ("CloudLib", "qaCloudLib", "Release")


class Handler(BaseHTTPRequestHandler):
    def _send(self, code, body, ctype="application/octet-stream"):
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def _json(self, obj):
        self._send(200, json.dumps(obj).encode(), "application/json")

    def do_GET(self):
        url = urlsplit(self.path)
        path = unquote(url.path)
        if path.endswith("/v1/api/software/query-product-info"):
            product = parse_qs(url.query).get("product", [""])[0]
            with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "prices.json"), encoding="utf-8") as f:
                prices = json.load(f)
            if product in prices:
                return self._json({"result": 0, "message": "", "price": prices[product]})
            return self._json({"result": 1, "message": "Unknown product: " + product})
        parts = [p for p in path.split("/") if p]
        if not parts or parts[0] not in SERVED or ".." in parts:
            return self._send(404, b"not found", "text/plain")
        local = os.path.join(ROOT, *parts)
        if parts[-1] == "list.txt" and os.path.isdir(os.path.dirname(local)):
            names = sorted(n for n in os.listdir(os.path.dirname(local)) if n != "list.txt")
            return self._send(200, "".join(n + "\n" for n in names).encode(), "text/plain")
        if os.path.isfile(local):
            with open(local, "rb") as f:
                return self._send(200, f.read())
        self._send(404, b"not found", "text/plain")

    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length") or 0))
        path = urlsplit(self.path).path
        if path.endswith("/user/login"):
            return self._json({"result": 1, "message": "Login refused: this licence server grants no licence."})
        if "/api/paypal/" in path:
            return self._json({"result": 1, "message": "Unpaid: this licence server takes no payment."})
        self._send(404, b"not found", "text/plain")

    def log_message(self, fmt, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18080
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
