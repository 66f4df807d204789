#!/usr/bin/python3
"""STAND-IN for PayPal's IPN service, on 127.0.0.1 (PayPal is a payment service: this is a plain
stand-in, not a rebuild).

  POST /deliver?notify_url=URL   body: the IPN's fields, form-encoded
      delivers the IPN to URL the way PayPal does, remembers it, and answers with the
      notify URL's status and body.
  POST /cgi-bin/webscr           body: cmd=_notify-validate&<the IPN's fields>
      answers VERIFIED only when the fields are exactly those of an IPN delivered here,
      else INVALID.

Usage: paypal.py PORT
"""
import sys
import threading
import urllib.error
import urllib.request
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlsplit

delivered = []
lock = threading.Lock()


def fields(body):
    return parse_qsl(body.decode("utf-8"), keep_blank_values=True)


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        url = urlsplit(self.path)
        if url.path == "/deliver":
            notify_url = dict(parse_qsl(url.query)).get("notify_url")
            with lock:
                delivered.append(fields(body))
            request = urllib.request.Request(notify_url, data=body, headers={
                "Content-Type": "application/x-www-form-urlencoded"})
            try:
                with urllib.request.urlopen(request, timeout=120) as response:
                    self.answer(response.status, response.read())
            except urllib.error.HTTPError as error:
                self.answer(error.code, error.read())
        elif url.path == "/cgi-bin/webscr":
            pairs = fields(body)
            with lock:
                verified = pairs[:1] == [("cmd", "_notify-validate")] and pairs[1:] in delivered
            self.answer(200, b"VERIFIED" if verified else b"INVALID")
        else:
            self.answer(404, b"")

    def answer(self, status, text):
        self.send_response(status)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(text)))
        self.end_headers()
        self.wfile.write(text)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
