# Stand-in for the banner's message server: answers every GET with the JSON file given.
# Usage: python3 stubs/message_server.py PORT FILE.json  (reach it with http_proxy=http://127.0.0.1:PORT)
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        with open(sys.argv[2], 'rb') as f:
            body = f.read()
        self.send_response(200)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


port = int(sys.argv[1])
server = HTTPServer(('127.0.0.1', port), Handler)
print('message server on 127.0.0.1:%d serving %s' % (port, sys.argv[2]), flush=True)
try:
    server.serve_forever()
except KeyboardInterrupt:
    pass
