#!/usr/bin/env python3
"""Stand-in for the 29 web sites that Example02 downloads, which cannot be reached here.

Run as `python3 stubs/web_server.py PORT` and point the program at it with
http_proxy=http://127.0.0.1:PORT. Each GET, sent to it as a proxy request, gets status 200
and a short HTML page built from that request's host and path."""
import html
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit


class PageHandler(BaseHTTPRequestHandler):
    def do_GET(self):
        address = urlsplit(self.path)
        host = html.escape(address.netloc or self.headers.get("Host", ""))
        path = html.escape(address.path or "/")
        body = ("<html><head><title>%s%s</title></head><body><h1>%s</h1><p>%s</p></body></html>\n"
                % (host, path, host, path)).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), PageHandler).serve_forever()
