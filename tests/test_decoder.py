import subprocess

EXE = 'src/bin/Debug/net48/TransGuidDecoderApp.exe'


def run(*args):
    return subprocess.run(['mono', EXE, *args], capture_output=True, text=True, timeout=60).stdout


def test_argument_errors():
    assert run() == 'No encoded TransGUID was passed.'
    assert 'There is no TranGUID to decode.' in run(' ')
