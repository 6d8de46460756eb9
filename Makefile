export LD_LIBRARY_PATH := $(CURDIR)/stubs:$(LD_LIBRARY_PATH)
NUGET_PACKAGES := $(lastword $(shell dotnet nuget locals global-packages -l))

test: stubs/libole32.so
	dotnet build tests
	mono $(NUGET_PACKAGES)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/PDFVIEWLib.Tests.dll

example: stubs/libole32.so
	dotnet build example
	mono example/bin/Debug/net48/example.exe example/sample.pdf sample

stubs/libole32.so: stubs/pdfview.c
	gcc -shared -fPIC -O2 -Wall -o $@ $<

.PHONY: test example
