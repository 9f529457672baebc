#!/usr/bin/env python3
# Stand-in for the video site that 017 downloads from: a small local HTTP server on 127.0.0.1 that serves,
# for a folder of media files it is given, watch pages, playlists, user lists and the media files themselves.
# Every media file below the folder is a video (id = file name without extension, title = the same);
# every folder holding media files is a playlist (list = its path relative to the folder);
# every top-level folder is a user (all videos below it).
# Usage: python3 site.py <media-folder> [port]   (port 0 picks a free one; the first line printed is "PORT <n>")
import html, os, subprocess, sys, urllib.parse
from http.server import ThreadingHTTPServer, BaseHTTPRequestHandler

MEDIA = {'.mp4', '.flv', '.webm', '.mkv', '.avi', '.mpg', '.mpeg', '.mov', '.3gp'}


def scan(root):
    videos, lists = {}, {}
    for folder, dirs, files in os.walk(root):
        dirs.sort()
        rel = os.path.relpath(folder, root).replace(os.sep, '/')
        for f in sorted(files):
            stem, ext = os.path.splitext(f)
            if ext.lower() in MEDIA:
                path = os.path.join(folder, f)
                videos[stem] = {'path': path, 'rel': os.path.relpath(path, root).replace(os.sep, '/'),
                                'format': ext[1:].lower(), 'size': os.path.getsize(path), 'duration': probe(path)}
                if rel != '.':
                    lists.setdefault(rel, []).append(stem)
    return videos, lists


def probe(path):
    try:
        out = subprocess.run(['ffprobe', '-v', 'error', '-show_entries', 'format=duration', '-of', 'csv=p=0', path],
                             stdin=subprocess.DEVNULL, capture_output=True, text=True, timeout=30).stdout.strip()
        return float(out)
    except (OSError, ValueError, subprocess.SubprocessError):
        return 0.0


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def send(self, code, body, ctype='text/html; charset=utf-8'):
        data = body.encode('utf-8')
        self.send_response(code)
        self.send_header('Content-Type', ctype)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        if self.command != 'HEAD':
            self.wfile.write(data)

    def page(self, title, body):
        self.send(200, '<html><head><title>%s</title></head><body>%s</body></html>' % (html.escape(title), body))

    def missing(self, text):
        self.send(404, '<html><head><title>Not found</title></head><body><div class="error">%s</div></body></html>'
                  % html.escape(text))

    def video_links(self, ids, lst=None):
        q = '&list=' + urllib.parse.quote(lst) if lst else ''
        return ''.join('<a class="video" href="/watch?v=%s%s" data-duration="%.3f">%s</a>\n' % (
            urllib.parse.quote(i), q, VIDEOS[i]['duration'], html.escape(i)) for i in ids)

    def do_HEAD(self):
        self.do_GET()

    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        q = dict(urllib.parse.parse_qsl(url.query))
        parts = [urllib.parse.unquote(p) for p in url.path.split('/') if p]
        if parts == ['watch']:
            v = VIDEOS.get(q.get('v', ''))
            if v is None:
                return self.missing('This video does not exist.')
            self.page(q['v'], '<meta name="duration" content="%.3f">\n<a class="media" data-format="%s" data-size="%d" '
                      'href="/media/%s">%s</a>' % (v['duration'], v['format'], v['size'],
                                                    urllib.parse.quote(v['rel']), html.escape(q['v'])))
        elif parts == ['playlist']:
            lst = q.get('list', '')
            if lst not in LISTS:
                return self.missing('This playlist does not exist.')
            self.page(lst, self.video_links(LISTS[lst], lst))
        elif len(parts) in (2, 3) and parts[0] == 'user':
            user, kind = parts[1], (parts[2] if len(parts) == 3 else 'videos')
            names = sorted(l for l in LISTS if l == user or l.startswith(user + '/'))
            if not names or kind not in ('videos', 'favorites', 'playlists'):
                return self.missing('This user does not exist.')
            if kind == 'playlists':
                self.page(user, ''.join('<a class="playlist" href="/playlist?list=%s">%s</a>\n' % (
                    urllib.parse.quote(l), html.escape(l)) for l in names))
            else:
                self.page(user, self.video_links([i for l in names for i in LISTS[l]]))
        elif parts and parts[0] == 'media':
            self.media('/'.join(parts[1:]))
        else:
            self.missing('Page not found.')

    def media(self, rel):
        v = next((v for v in VIDEOS.values() if v['rel'] == rel), None)
        if v is None:
            return self.missing('File not found.')
        size, start = v['size'], 0
        rng = self.headers.get('Range', '')
        if rng.startswith('bytes=') and rng[6:].split('-')[0].isdigit():
            start = min(int(rng[6:].split('-')[0]), size)
        self.send_response(206 if start else 200)
        self.send_header('Content-Type', 'video/' + v['format'])
        self.send_header('Content-Length', str(size - start))
        if start:
            self.send_header('Content-Range', 'bytes %d-%d/%d' % (start, size - 1, size))
        self.end_headers()
        if self.command == 'HEAD':
            return
        with open(v['path'], 'rb') as f:
            f.seek(start)
            while True:
                chunk = f.read(65536)
                if not chunk:
                    break
                try:
                    self.wfile.write(chunk)
                except (BrokenPipeError, ConnectionResetError):
                    break


if __name__ == '__main__':
    if len(sys.argv) < 2:
        sys.exit('usage: site.py <media-folder> [port]')
    VIDEOS, LISTS = scan(sys.argv[1])
    server = ThreadingHTTPServer(('127.0.0.1', int(sys.argv[2]) if len(sys.argv) > 2 else 8017), Handler)
    base = 'http://127.0.0.1:%d' % server.server_port
    print('PORT %d' % server.server_port, flush=True)
    for i in VIDEOS:
        print('%s/watch?v=%s' % (base, urllib.parse.quote(i)))
    for l in LISTS:
        print('%s/playlist?list=%s' % (base, urllib.parse.quote(l)))
    for u in sorted({l.split('/')[0] for l in LISTS}):
        print('%s/user/%s' % (base, urllib.parse.quote(u)))
    sys.stdout.flush()
    server.serve_forever()
