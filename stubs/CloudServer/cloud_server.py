#!/usr/bin/env python3
"""Stand-in for the clouds of the uploaders in ZalviRix/Uploaders and AlleTia/Uploaders: the REST routes they call of
Google Drive (API v3, under /google), OneDrive (Microsoft Graph, /graph/v1.0), Dropbox (API v2, both
its hosts under /dropbox/2) and ZalviRixDrive (the product's own cloud, /zalvirixdrive/api).

Sign-in (OAuth) is not rebuilt: the bearer token is taken as given. Any non-empty token is an account
whose folders and files are kept on disk under ROOT/<service>/<token>; an empty one is refused (401).
Items are named by their inode number ("root" the account's top); Dropbox names them by path.
Uploads in fragments (Content-Range sessions, Dropbox upload sessions) are put together in
ROOT/.sessions. A new folder whose name is taken is named "<name> (1)", "(2)"...; an upload replaces a
file of the same name. Each account has 2 GiB; the used bytes are those it holds; its e-mail is
<token>@<service>.localhost. Listens on 127.0.0.1:51620 (or the first argument); ROOT is
$TMPDIR/cloud-stub (or the second argument).
"""
import json
import os
import re
import shutil
import sys
import tempfile
import threading
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

ROOT = sys.argv[2] if len(sys.argv) > 2 else os.path.join(tempfile.gettempdir(), "cloud-stub")
QUOTA = 2 << 30
FOLDER = "application/vnd.google-apps.folder"
LOCK = threading.Lock()
SESSIONS = {}  # upload session id -> [destination folder, file name]


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # keeps the connection the clients reuse

    def send(self, status, body=None, location=None):
        data = b"" if body is None else json.dumps(body).encode()
        self.send_response(status)
        if location:
            self.send_header("Location", location)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def route(self):
        url = urlsplit(self.path)
        self.query = {k: v[0] for k, v in parse_qs(url.query).items()}
        self.body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        token = (self.headers.get("Authorization") or "").partition(" ")[2].strip()
        if not token:
            return self.send(401, {"error": "invalid_token"})
        service = url.path.split("/")[1]
        self.email = f"{token}@{service}.localhost"
        self.root = os.path.join(ROOT, service, re.sub(r"[^\w.-]", "_", token))
        os.makedirs(self.root, exist_ok=True)
        for method, pattern, action in ROUTES:
            match = re.fullmatch(pattern, url.path)
            if match and method == self.command:
                try:
                    with LOCK:
                        return action(self, *map(unquote, match.groups()))
                except (OSError, KeyError) as error:
                    return self.send(409 if isinstance(error, FileExistsError) else 404, {"error": str(error)})
        self.send(404, {"error": "no such route"})

    do_GET = do_POST = do_PUT = do_PATCH = do_DELETE = route

    def log_message(self, *args):
        pass

    # --- the storage work, shared by the four services ---
    def json(self):
        return json.loads(self.body or b"{}")

    def find(self, item_id):
        if item_id in ("root", ""):
            return self.root
        for folder, dirs, files in os.walk(self.root):
            for name in dirs + files:
                if str(os.stat(os.path.join(folder, name)).st_ino) == item_id:
                    return os.path.join(folder, name)
        raise KeyError(item_id)

    def at(self, dropbox_path):
        return os.path.join(self.root, dropbox_path.strip("/"))

    def item(self, path):
        folder = os.path.isdir(path)
        return {"id": str(os.stat(path).st_ino), "name": os.path.basename(path), "size": os.path.getsize(path),
                "mimeType": FOLDER if folder else "application/octet-stream", ".tag": "folder" if folder else "file",
                "isFolder": folder, "path_display": "/" + os.path.relpath(path, self.root),
                **({"folder": {"childCount": len(os.listdir(path))}} if folder else {})}

    def children(self, folder):
        return [self.item(os.path.join(folder, name)) for name in sorted(os.listdir(folder))]

    def new_folder(self, parent, name):
        path, n = os.path.join(parent, name), 0
        while os.path.exists(path):
            n += 1
            path = os.path.join(parent, f"{name} ({n})")
        os.mkdir(path)
        return self.item(path)

    def delete(self, path):
        item = self.item(path)
        shutil.rmtree(path) if os.path.isdir(path) else os.remove(path)
        return item

    def move(self, path, parent):
        return self.item(shutil.move(path, os.path.join(parent, os.path.basename(path))))

    def used(self):
        return sum(os.path.getsize(os.path.join(d, f)) for d, _, files in os.walk(self.root) for f in files)

    def session(self, folder=None, name=None):
        sid = uuid.uuid4().hex
        SESSIONS[sid] = [folder, name]
        return sid

    def write(self, sid, offset):
        """Writes the body at offset into the upload session's file; returns the file's size so far."""
        os.makedirs(os.path.join(ROOT, ".sessions"), exist_ok=True)
        temp = os.path.join(ROOT, ".sessions", sid)
        with open(temp, "r+b" if os.path.exists(temp) else "wb") as f:
            f.seek(offset)
            f.write(self.body)
        return os.path.getsize(temp)

    def store(self, sid):
        folder, name = SESSIONS.pop(sid)
        os.replace(os.path.join(ROOT, ".sessions", sid), os.path.join(folder, name))
        return self.item(os.path.join(folder, name))

    def put_fragment(self, sid, done_status, waiting_status, waiting_body):
        """A PUT with a Content-Range "bytes first-last/total" (or "bytes */0"); the last one stores the file."""
        first, total = re.fullmatch(r"bytes (?:(\d+)-\d+|\*)/(\d+)", self.headers["Content-Range"]).groups()
        if self.write(sid, int(first or 0)) == int(total):
            return self.send(done_status, self.store(sid))
        self.send(waiting_status, waiting_body)

    def upload_url(self, path):
        return f"http://{self.headers['Host']}{path}"

    # --- Google Drive ---
    def drive_about(self):
        self.send(200, {"user": {"emailAddress": self.email}, "storageQuota": {"limit": str(QUOTA), "usage": str(self.used())}})

    def drive_list(self):
        q = self.query.get("q", "")
        items = self.children(self.find(re.search(r"'([^']*)' in parents", q).group(1)))
        self.send(200, {"files": [i for i in items if FOLDER not in q or "folder" in i]})

    def drive_upload_start(self):
        body = self.json()
        sid = self.session(self.find(body["parents"][0]), body["name"])
        self.send(200, {}, self.upload_url(f"/google/upload/drive/v3/files?uploadType=resumable&upload_id={sid}"))

    def drive_move(self, item_id):
        self.send(200, self.move(self.find(item_id), self.find(self.query["addParents"])))

    # --- Dropbox ---
    def dropbox_arg(self):
        return json.loads(self.headers["Dropbox-API-Arg"])

    def dropbox_finish(self):
        arg = self.dropbox_arg()
        path = self.at(arg["commit"]["path"])
        SESSIONS[arg["cursor"]["session_id"]] = [os.path.dirname(path), os.path.basename(path)]
        self.write(arg["cursor"]["session_id"], arg["cursor"]["offset"])
        self.send(200, self.store(arg["cursor"]["session_id"]))


GRAPH, ZDRIVE, DROPBOX = r"/graph/v1\.0", r"/zalvirixdrive/api", r"/dropbox/2"
ROUTES = [
    ("GET", r"/google/drive/v3/about", Handler.drive_about),
    ("GET", r"/google/drive/v3/files", Handler.drive_list),
    ("POST", r"/google/drive/v3/files", lambda h: h.send(200, h.new_folder(h.find(h.json()["parents"][0]), h.json()["name"]))),
    ("POST", r"/google/upload/drive/v3/files", Handler.drive_upload_start),
    ("PUT", r"/google/upload/drive/v3/files", lambda h: h.put_fragment(h.query["upload_id"], 200, 308, None)),
    ("DELETE", r"/google/drive/v3/files/(\w+)", lambda h, i: (h.delete(h.find(i)), h.send(204))),
    ("PATCH", r"/google/drive/v3/files/(\w+)", Handler.drive_move),

    ("GET", GRAPH + r"/me", lambda h: h.send(200, {"mail": h.email, "userPrincipalName": h.email})),
    ("GET", GRAPH + r"/me/drive", lambda h: h.send(200, {"quota": {"total": QUOTA, "used": h.used(), "remaining": QUOTA - h.used(), "state": "normal"}})),
    ("GET", GRAPH + r"/me/drive/items/(\w+)/children", lambda h, i: h.send(200, {"value": h.children(h.find(i))})),
    ("POST", GRAPH + r"/me/drive/items/(\w+)/children", lambda h, i: h.send(201, h.new_folder(h.find(i), h.json()["name"]))),
    ("POST", GRAPH + r"/me/drive/items/(\w+):/([^/]+):/createUploadSession",
     lambda h, i, name: h.send(200, {"uploadUrl": h.upload_url("/graph/upload/" + h.session(h.find(i), name))})),
    ("PUT", r"/graph/upload/(\w+)", lambda h, s: h.put_fragment(s, 201, 202, {"nextExpectedRanges": []})),
    ("DELETE", GRAPH + r"/me/drive/items/(\w+)", lambda h, i: (h.delete(h.find(i)), h.send(204))),
    ("PATCH", GRAPH + r"/me/drive/items/(\w+)", lambda h, i: h.send(200, h.move(h.find(i), h.find(h.json()["parentReference"]["id"])))),

    ("POST", DROPBOX + r"/users/get_current_account", lambda h: h.send(200, {"email": h.email})),
    ("POST", DROPBOX + r"/users/get_space_usage", lambda h: h.send(200, {"used": h.used(), "allocation": {".tag": "individual", "allocated": QUOTA}})),
    ("POST", DROPBOX + r"/files/create_folder_v2",
     lambda h: h.send(200, {"metadata": h.new_folder(*os.path.split(h.at(h.json()["path"])))})),
    ("POST", DROPBOX + r"/files/list_folder", lambda h: h.send(200, {"entries": h.children(h.at(h.json()["path"])), "has_more": False})),
    ("POST", DROPBOX + r"/files/upload_session/start", lambda h: h.send(200, {"session_id": h.session()})),
    ("POST", DROPBOX + r"/files/upload_session/append_v2",
     lambda h: (h.write(h.dropbox_arg()["cursor"]["session_id"], h.dropbox_arg()["cursor"]["offset"]), h.send(200))),
    ("POST", DROPBOX + r"/files/upload_session/finish", Handler.dropbox_finish),
    ("POST", DROPBOX + r"/files/delete_v2", lambda h: h.send(200, {"metadata": h.delete(h.at(h.json()["path"]))})),
    ("POST", DROPBOX + r"/files/move_v2",
     lambda h: h.send(200, {"metadata": h.move(h.at(h.json()["from_path"]), os.path.dirname(h.at(h.json()["to_path"])))})),

    ("GET", ZDRIVE + r"/account", lambda h: h.send(200, {"email": h.email, "quotaTotal": QUOTA, "quotaUsed": h.used()})),
    ("GET", ZDRIVE + r"/items/(\w+)/children", lambda h, i: h.send(200, {"items": h.children(h.find(i))})),
    ("POST", ZDRIVE + r"/items/(\w+)/children", lambda h, i: h.send(201, h.new_folder(h.find(i), h.json()["name"]))),
    ("POST", ZDRIVE + r"/items/(\w+)/uploads",
     lambda h, i: h.send(201, {"uploadUrl": h.upload_url("/zalvirixdrive/api/uploads/" + h.session(h.find(i), h.json()["name"]))})),
    ("PUT", ZDRIVE + r"/uploads/(\w+)", lambda h, s: h.put_fragment(s, 201, 202, {})),
    ("DELETE", ZDRIVE + r"/items/(\w+)", lambda h, i: (h.delete(h.find(i)), h.send(204))),
    ("PATCH", ZDRIVE + r"/items/(\w+)", lambda h, i: h.send(200, h.move(h.find(i), h.find(h.json()["parentId"])))),
]

if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 51620
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
