#!/usr/bin/env python3
"""Stand-in for the licence server that Licensing.Activation calls (setting LicenseServerUrl).

It always refuses and issues nothing: an activation (POST) is answered with an ActivationData that
is not activated and whose problem is NoLicensesFound (the client maps it to LicenseNotExist); a
verification (PATCH .../EnterpriseLicense) and a revocation (PUT .../MigratingLicenses) are answered
404 NoLicensesFound. It listens on 127.0.0.1:51610 (or the port given as first argument) and
prints each request it gets.
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

REFUSAL = {"Activated": 0, "DurationDays": 0, "LicenseType": 0,
           "ActivationDate": "0001-01-01T00:00:00", "FinalizationDate": "0001-01-01T00:00:00",
           "ActivationCode": "00000000-0000-0000-0000-000000000000",
           "ActivationDataValues": None, "Problem": "NoLicensesFound", "TrialLicense": False}


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body):
        length = int(self.headers.get("Content-Length") or 0)
        print(self.command, self.path, self.rfile.read(length)[:2000], flush=True)
        data = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        self.answer(200, REFUSAL)

    def do_PUT(self):
        self.answer(404, {"Problem": "NoLicensesFound"})

    do_PATCH = do_PUT
    do_GET = do_PUT

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 51610
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
