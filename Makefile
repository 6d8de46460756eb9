export LD_LIBRARY_PATH := $(CURDIR)/stubs:$(LD_LIBRARY_PATH)

test: stubs/libole32.so
	dotnet build src

stubs/libole32.so: stubs/pdfview.c
	gcc -shared -fPIC -O2 -Wall -o $@ $<

.PHONY: test
