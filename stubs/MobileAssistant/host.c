/*
 * Native host of the MobileAssistant stand-in (stubs/MobileAssistant/Program.cs), built as
 * MobileAssistant.exe. Under Mono a process is named after its executable file, so the stand-in
 * runs inside this program, through Mono's embedding API, for the installer to find it by the name
 * MobileAssistant. It runs MobileAssistantStub.exe from its own folder with the same arguments.
 */
#include <libgen.h>
#include <limits.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/mono-config.h>

int
main (int argc, char **argv)
{
	char self[PATH_MAX], path[PATH_MAX + 32];
	ssize_t length = readlink ("/proc/self/exe", self, sizeof (self) - 1);
	MonoDomain *domain;
	MonoAssembly *assembly;
	int result;

	if (length < 0)
		return 1;
	self[length] = '\0';
	snprintf (path, sizeof (path), "%s/MobileAssistantStub.exe", dirname (self));
	mono_config_parse (NULL);
	domain = mono_jit_init (path);
	assembly = mono_domain_assembly_open (domain, path);
	if (!assembly) {
		fprintf (stderr, "Cannot open %s\n", path);
		return 1;
	}
	argv[0] = path;
	result = mono_jit_exec (domain, assembly, argc, argv);
	mono_jit_cleanup (domain);
	return result;
}
