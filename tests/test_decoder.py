import contextlib, os, socket, subprocess, time

EXE = 'src/bin/Debug/net48/TransGuidDecoderApp.exe'
EXAMPLE = open('README.md').read().split(".exe '")[1].split("'")[0]


def run(*args):
    process = subprocess.run(['mono', EXE, *args], capture_output=True, text=True, timeout=60)
    return process.returncode, process.stdout, process.stderr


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
    assert run() == (1, '', 'No encoded TransGUID was passed.')
    assert run(' ') == (1, '', 'There is no TranGUID to decode.')


def test_decodes_example():
    with sql_server():
        assert run(EXAMPLE) == (0, '0f8fad5b-d9cb-469f-a165-70867728950e', '')


def test_decoding_and_setting_errors():
    with sql_server():
        assert run('abc') == (1, '', 'There was an issue decoding the TransGUID.')
    with sql_server(os.devnull):
        assert run(EXAMPLE) == (1, '', 'More than one setting.')
