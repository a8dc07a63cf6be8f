"""Stand-in for the three servers SoftwareUpdater talks to: the package server, the analytics
ping and the exception report server. Python 3 standard library only; for local runs and tests.

    python3 stubs/server.py PORT PACKAGES_DIR

Listens on 127.0.0.1. PACKAGES_DIR holds releases as <package>/<version>/<file>; a <file>.md5 beside
a release holds its published MD5, which is otherwise computed from the file.
  POST /package               PackageInfoRequest JSON -> Package JSON of the highest version, 404 if unknown
  GET  /files/<path>          a release file, gzip-encoded when the request accepts gzip
  GET  /softwareupdater.ping  200, prints the User-Agent
  POST /exception             200, prints the report JSON
"""
import gzip
import hashlib
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PORT = int(sys.argv[1])
PACKAGES_DIR = os.path.abspath(sys.argv[2])


def version_key(version):
    return [int(part) if part.isdigit() else 0 for part in version.split('.')]


def latest_package(name):
    package_dir = os.path.join(PACKAGES_DIR, name)
    if not name or os.sep in name or name.startswith('.') or not os.path.isdir(package_dir):
        return None
    versions = [v for v in os.listdir(package_dir) if os.listdir(os.path.join(package_dir, v))]
    if not versions:
        return None
    version = max(versions, key=version_key)
    file_name = sorted(os.listdir(os.path.join(package_dir, version)))[0]
    published = os.path.join(package_dir, version, file_name + '.md5')
    if os.path.isfile(published):
        with open(published) as md5_file:
            md5 = md5_file.read().strip()
    else:
        with open(os.path.join(package_dir, version, file_name), 'rb') as release:
            md5 = hashlib.md5(release.read()).hexdigest()
    url = 'http://127.0.0.1:%d/files/%s/%s/%s' % (PORT, name, version, file_name)
    return {'Version': version, 'File': {'Md5': md5, 'Url': url}}


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body=b'', headers=()):
        self.send_response(status)
        for header in headers:
            self.send_header(*header)
        self.send_header('Content-Length', str(len(body)))
        self.send_header('Connection', 'close')
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        if self.path == '/softwareupdater.ping':
            print(self.headers.get('User-Agent', ''), flush=True)
            return self.answer(200)
        path = os.path.abspath(os.path.join(PACKAGES_DIR, self.path[len('/files/'):]))
        if not self.path.startswith('/files/') or not path.startswith(PACKAGES_DIR + os.sep) or not os.path.isfile(path):
            return self.answer(404)
        with open(path, 'rb') as release:
            body = release.read()
        if 'gzip' in self.headers.get('Accept-Encoding', ''):
            return self.answer(200, gzip.compress(body), [('Content-Encoding', 'gzip')])
        self.answer(200, body)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length', 0))).decode('utf-8')
        if self.path == '/exception':
            print(body, flush=True)
            return self.answer(200)
        if self.path != '/package':
            return self.answer(404)
        package = latest_package(json.loads(body).get('PackageName', ''))
        if package is None:
            return self.answer(404)
        self.answer(200, json.dumps(package).encode('utf-8'), [('Content-Type', 'application/json')])

    def log_message(self, format, *args):
        pass


ThreadingHTTPServer(('127.0.0.1', PORT), Handler).serve_forever()
