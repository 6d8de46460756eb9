test:
	dotnet build src

.PHONY: test
