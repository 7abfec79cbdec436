#!/usr/bin/env python3
"""Stand-in for the maker's task-status receiver that UpdateStatusProcess posts to through
Functions.SendTaskStatus (setting TaskStatusUrl).

It records each status it is sent (POST, a JSON TaskProgressApi) and prints it; a GET answers the
list of statuses received so far, oldest first. It listens on 127.0.0.1:51614 (or the port given as
first argument).
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

received = []


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        status = json.loads(self.rfile.read(int(self.headers.get("Content-Length") or 0)) or "null")
        received.append(status)
        print(json.dumps(status), flush=True)
        self.reply(len(received))

    def do_GET(self):
        self.reply(received)

    def reply(self, body):
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.end_headers()
        self.wfile.write(json.dumps(body).encode())

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 51614
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
