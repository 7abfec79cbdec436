#!/usr/bin/env python3
"""Stand-in for the update server that ZalviRix.ApiServices.Updates calls (setting
UpdatesApiBaseUrl).

GET /api/PublishedVersions/GetLastVersion/{productId} answers {"Data": version} with the newest
(latest EntryDate) of that product's versions in the data file, or 404 when the product has none.
The data file (default: published_versions.json beside this script, or the second argument) is a
JSON list of published versions {Id, ProductId, Name, EntryDate}; it is read on every request.
Listens on 127.0.0.1:51611 (or the port given as first argument).
"""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

ROUTE = "/api/PublishedVersions/GetLastVersion/"
DATA = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "published_versions.json")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        status, body = 404, {"Data": None}
        if self.path.startswith(ROUTE):
            product = self.path[len(ROUTE):].strip("/")
            with open(DATA, encoding="utf-8") as f:
                versions = [v for v in json.load(f) if str(v["ProductId"]) == product]
            if versions:
                status, body = 200, {"Data": max(versions, key=lambda v: v["EntryDate"])}
        data = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 51611
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
