/* Stand-in for advapi32's service control manager (Windows), built as libadvapi32.so, which Mono
   loads for DllImport("advapi32.dll"). Only the entry points NETCommon.Services.SCM calls.
   Services are records in the folder that the environment variable O2P_SCM_DIR names: one text
   file per service, named after it, of lines key=value (account, password, display, binary,
   group, dependencies, type, start, error, tag). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/stat.h>

#define NO_CHANGE 0xffffffffu

enum { BINARY, GROUP, DEPENDENCIES, ACCOUNT, PASSWORD, DISPLAY, TYPE, START, ERROR, TAG, KEYS };
static const char *keys[KEYS] = { "binary", "group", "dependencies", "account", "password",
	"display", "type", "start", "error", "tag" };

typedef struct { char value[KEYS][1024]; } record;

/* A handle is a folder (the manager) or a record file (a service). */
typedef struct { char path[4200]; int service; int deleted; } handle;

/* QUERY_SERVICE_CONFIG */
typedef struct {
	uint32_t type, start, error;
	char *binary, *group;
	uint32_t tag;
	char *dependencies, *account, *display;
} query_service_config;

static handle *new_handle(const char *path, int service)
{
	handle *h = calloc(1, sizeof(handle));
	snprintf(h->path, sizeof(h->path), "%s", path);
	h->service = service;
	return h;
}

static int read_record(const char *path, record *r)
{
	char line[2048];
	FILE *f = fopen(path, "r");
	if (!f)
		return 0;
	memset(r, 0, sizeof(*r));
	while (fgets(line, sizeof(line), f)) {
		char *eq = strchr(line, '=');
		line[strcspn(line, "\r\n")] = 0;
		if (!eq)
			continue;
		*eq = 0;
		for (int k = 0; k < KEYS; k++)
			if (strcmp(line, keys[k]) == 0)
				snprintf(r->value[k], sizeof(r->value[k]), "%s", eq + 1);
	}
	fclose(f);
	return 1;
}

static int write_record(const char *path, const record *r)
{
	char tmp[4300];
	snprintf(tmp, sizeof(tmp), "%s.tmp", path);
	FILE *f = fopen(tmp, "w");
	if (!f)
		return 0;
	for (int k = 0; k < KEYS; k++)
		fprintf(f, "%s=%s\n", keys[k], r->value[k]);
	if (fclose(f) != 0)
		return 0;
	return rename(tmp, path) == 0;
}

void *OpenSCManager(const char *machine, const char *database, uint32_t desired)
{
	struct stat st;
	const char *dir = getenv("O2P_SCM_DIR");
	if (!dir || stat(dir, &st) != 0 || !S_ISDIR(st.st_mode))
		return NULL;
	return new_handle(dir, 0);
}

void *OpenService(handle *scm, const char *name, uint32_t desired)
{
	char path[4200];
	if (!scm || scm->service || !name || !*name || strchr(name, '/'))
		return NULL;
	snprintf(path, sizeof(path), "%s/%s", scm->path, name);
	if (access(path, F_OK) != 0)
		return NULL;
	return new_handle(path, 1);
}

/* A service marked for deletion goes when its handle is closed. */
int CloseServiceHandle(handle *h)
{
	if (!h)
		return 0;
	if (h->deleted)
		unlink(h->path);
	free(h);
	return 1;
}

int DeleteService(handle *h)
{
	if (!h || !h->service || h->deleted || access(h->path, F_OK) != 0)
		return 0;
	h->deleted = 1;
	return 1;
}

static char *put(char **at, const char *s, size_t extra)
{
	char *start = *at;
	size_t n = strlen(s) + 1;
	memcpy(start, s, n);
	memset(start + n, 0, extra);
	*at += n + extra;
	return start;
}

int QueryServiceConfig(handle *h, query_service_config *config, uint32_t size, uint32_t *needed)
{
	record r;
	if (!h || !h->service || !read_record(h->path, &r))
		return 0;
	/* The dependencies are a list ended by an empty string. */
	size_t n = sizeof(query_service_config) + 1;
	for (int k = BINARY; k <= DISPLAY; k++)
		n += strlen(r.value[k]) + 1;
	*needed = (uint32_t)n;
	if (!config || size < n)
		return 0;
	char *at = (char *)(config + 1);
	config->type = strtoul(r.value[TYPE], NULL, 10);
	config->start = strtoul(r.value[START], NULL, 10);
	config->error = strtoul(r.value[ERROR], NULL, 10);
	config->tag = strtoul(r.value[TAG], NULL, 10);
	config->binary = put(&at, r.value[BINARY], 0);
	config->group = put(&at, r.value[GROUP], 0);
	config->dependencies = put(&at, r.value[DEPENDENCIES], 1);
	config->account = put(&at, r.value[ACCOUNT], 0);
	config->display = put(&at, r.value[DISPLAY], 0);
	return 1;
}

/* NO_CHANGE numbers and null strings keep what the record holds. */
int ChangeServiceConfig(handle *h, uint32_t type, uint32_t start, uint32_t error,
	const char *binary, const char *group, uint32_t *tag, const char *dependencies,
	const char *account, const char *password, const char *display)
{
	record r;
	const char *text[] = { binary, group, dependencies, account, password, display };
	const uint32_t number[] = { type, start, error };
	if (!h || !h->service || h->deleted || !read_record(h->path, &r))
		return 0;
	for (int k = BINARY; k <= DISPLAY; k++)
		if (text[k])
			snprintf(r.value[k], sizeof(r.value[k]), "%s", text[k]);
	for (int k = TYPE; k <= ERROR; k++)
		if (number[k - TYPE] != NO_CHANGE)
			snprintf(r.value[k], sizeof(r.value[k]), "%u", number[k - TYPE]);
	if (tag)
		*tag = strtoul(r.value[TAG], NULL, 10);
	return write_record(h->path, &r);
}
