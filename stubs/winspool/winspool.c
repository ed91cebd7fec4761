/*
 * Stand-in for the Windows print spooler (winspool.drv) and its label printers, built as
 * libwinspool.drv.so so that Mono loads it for [DllImport("winspool.drv")].
 * A printer queue is installed when a folder of its name exists in the directory named by the
 * environment variable WINSPOOL_DIR. Each document becomes one new file job-N.prn in that
 * folder, holding exactly the bytes written to it.
 */
#include <fcntl.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>
#include <unistd.h>

typedef struct { char folder[PATH_MAX]; int fd; } Printer;
typedef struct { const char *pDocName, *pOutputFile, *pDatatype; } DOC_INFO_1A;

int OpenPrinterA(const char *name, Printer **handle, void *defaults)
{
	const char *dir = getenv("WINSPOOL_DIR");
	struct stat st;
	Printer *p;

	if (!dir || !name)
		return 0;
	p = calloc(1, sizeof(Printer));
	snprintf(p->folder, sizeof(p->folder), "%s/%s", dir, name);
	if (stat(p->folder, &st) != 0 || !S_ISDIR(st.st_mode)) {
		free(p);
		return 0;
	}
	p->fd = -1;
	*handle = p;
	return 1;
}

int ClosePrinter(Printer *p)
{
	if (p->fd >= 0)
		close(p->fd);
	free(p);
	return 1;
}

int StartDocPrinterA(Printer *p, int level, DOC_INFO_1A *info)
{
	char path[PATH_MAX + 32];
	int n;

	for (n = 1; p->fd < 0 && n < 1000000; n++) {
		snprintf(path, sizeof(path), "%s/job-%d.prn", p->folder, n);
		p->fd = open(path, O_WRONLY | O_CREAT | O_EXCL, 0644);
	}
	return p->fd >= 0 ? n - 1 : 0;
}

int StartPagePrinter(Printer *p) { return p->fd >= 0; }

int EndPagePrinter(Printer *p) { return p->fd >= 0; }

int WritePrinter(Printer *p, const void *bytes, int count, int *written)
{
	ssize_t n = p->fd >= 0 ? write(p->fd, bytes, count) : -1;

	*written = n < 0 ? 0 : (int)n;
	return n == count;
}

int EndDocPrinter(Printer *p)
{
	int ok = p->fd >= 0 && close(p->fd) == 0;

	p->fd = -1;
	return ok;
}
