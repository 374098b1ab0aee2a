# Stand-in for SQL Server: answers [dbo].[GetSettingByAppAndName] over TDS on localhost:1433 from a settings file.
import socketserver, struct, sys

COLLATION = bytes.fromhex('0904d00034')


def varchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def done(count=0):
    return struct.pack('<BHHQ', 0xFD, 0x10, 0, count)


def result(type_info, values):
    return (struct.pack('<BHIH', 0x81, 1, 0, 0) + type_info + varchar('Value')
            + b''.join(b'\xd1' + value for value in values) + done(len(values)))


def parameters(body):
    i = struct.unpack_from('<I', body)[0] + 6  # ALL_HEADERS, 0xFFFF, proc id, option flags
    while i < len(body):
        i += 2 * body[i] + 10  # name, status, type, max length, collation
        size = struct.unpack_from('<H', body, i)[0]
        yield body[i + 2:i + 2 + size].decode('utf-16-le')
        i += 2 + size


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        while len(head := self.rfile.read(8)) == 8:
            body = self.rfile.read(struct.unpack('>H', head[2:4])[0] - 8)
            if head[0] == 0x12:  # pre-login: no encryption
                reply = struct.pack('>BHHBHHB', 0, 11, 6, 1, 17, 1, 255) + bytes(6) + b'\x02'
            elif head[0] == 0x10:  # login
                ack = b'\x01\x74\0\0\x04' + varchar('stand-in') + bytes([11, 0, 0, 0])
                reply = b'\xe3\x08\0\x07\x05' + COLLATION + b'\0\xad' + struct.pack('<H', len(ack)) + ack + done()
            elif head[0] == 0x01:  # EngineEdition: not Azure
                reply = result(b'\x38', [struct.pack('<i', 3)])
            else:
                key = list(parameters(body))[-2:]
                reply = result(b'\xe7\xff\x1f' + COLLATION, [struct.pack('<H', 2 * len(row[2])) + row[2].encode('utf-16-le')
                                                             for row in rows if row[:2] == key])
            self.wfile.write(struct.pack('>BBHHBB', 4, 1, len(reply) + 8, 0, 1, 0) + reply)


rows = [line.rstrip('\n').split('\t') for line in open(sys.argv[1], encoding='utf-8')]
socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer(('127.0.0.1', 1433), Handler).serve_forever()
