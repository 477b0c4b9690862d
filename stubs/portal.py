#!/usr/bin/env python3
"""A plain stand-in for the banner portal that JsonParsing.getData posts to (the real one can't be
reached here). The player reaches it through http_proxy, so requests arrive with the whole address.
Usage: portal.py PORT"""
import json, os, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit

PICTURE = os.path.join(os.path.dirname(os.path.abspath(__file__)), "banner.png")


class Portal(BaseHTTPRequestHandler):
    def do_POST(self):
        address = urlsplit(self.path)
        if address.path != "/advertisement_portal/api/androidBanners":
            return self.send_error(404)
        form = parse_qs(self.rfile.read(int(self.headers["Content-Length"])).decode())
        banner = int(form["recent_banner"][0]) + 1
        site = "http://" + address.netloc
        self.answer("application/json", json.dumps({
            "banner_id": banner,
            "link": f"{site}/store/{form['banner_type'][0]}/{banner}",
            "image": f"{site}/advertisement_portal/banners/{banner}.png"}).encode())

    def do_GET(self):
        if not urlsplit(self.path).path.startswith("/advertisement_portal/banners/"):
            return self.send_error(404)
        with open(PICTURE, "rb") as picture:
            self.answer("image/png", picture.read())

    def log_message(self, *args):
        pass

    def answer(self, kind, body):
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", int(sys.argv[1])), Portal).serve_forever()
