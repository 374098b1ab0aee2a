import contextlib
import os
import socket
import subprocess
import time

EXE = 'src/bin/Debug/net48/TransGuidDecoderApp.exe'
EXAMPLE = open('README.md').read().split(".exe '")[1].split("'")[0]


def run(*args):
    return subprocess.run(['mono', EXE, *args], capture_output=True, text=True, timeout=60).stdout


@contextlib.contextmanager
def sql_server(settings='stubs/settings.tsv'):
    server = subprocess.Popen(['python3', 'stubs/sqlserver.py', settings])
    try:
        while socket.socket().connect_ex(('127.0.0.1', 1433)):
            time.sleep(0.1)
        yield
    finally:
        server.kill()
        server.wait()


def test_argument_errors():
    assert run() == 'No encoded TransGUID was passed.'
    assert 'There is no TranGUID to decode.' in run(' ')


def test_decodes_example():
    with sql_server():
        assert run(EXAMPLE) == '0f8fad5b-d9cb-469f-a165-70867728950e'


def test_decoding_and_setting_errors():
    with sql_server():
        assert 'There was an issue decoding the TransGUID.' in run('abc')
    with sql_server(os.devnull):
        assert 'More than one setting.' in run(EXAMPLE)
