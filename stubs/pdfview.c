/* A plain stand-in for the registered PDF viewer control, so that PDFVIEWLib runs under Mono on a
 * machine with no COM. Built as stubs/libole32.so, it answers Mono's CoCreateInstance in
 * "ole32.dll". It renders nothing, opens no window and uses no network: it keeps the open
 * document's bytes and the state that the control's members report, and writes one line to
 * standard error for each call. PDFViewStandIn_Click stands in for a user's click. */
#include <stddef.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

typedef int32_t HRESULT;
typedef const uint16_t *BSTR;
typedef struct { uint32_t a; uint16_t b, c; uint8_t d[8]; } GUID;

#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define CONNECT_E_NOCONNECTION ((HRESULT)0x80040200)
#define SLOT(p, n, T) ((T)(*(void ***)(p))[n])
#define FROM(p, member) ((Control *)((char *)(p) - offsetof(Control, member)))
#define OPEN(c) ((c)->doc.bytes ? 0 : -1)

static const GUID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IDispatch = { 0x00020400, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_DPDFView = { 0xF3DEA6B0, 0xB960, 0x40A2, { 0xBA, 0x56, 0x3E, 0x5C, 0x89, 0x24, 0x0B, 0x76 } };
static const GUID IID_DPDFViewEvents = { 0xA25DC389, 0x0D70, 0x4E9F, { 0x8D, 0x2A, 0xDA, 0x64, 0x88, 0xDB, 0x17, 0x09 } };
static const GUID IID_IConnectionPointContainer = { 0xB196B284, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };
static const GUID IID_IConnectionPoint = { 0xB196B286, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };
static const GUID CLSID_PDFView = { 0x474C1AB2, 0xEFA5, 0x4A19, { 0x92, 0x67, 0xBA, 0x38, 0xB6, 0x85, 0xC7, 0x4A } };

typedef struct { unsigned char *bytes; long len; int pages, page, rotation, marks, matches, match, views[64], nviews, view; } Doc;
typedef struct { uint32_t cookie; void *sink; } Sink;
typedef struct { void **vtbl, **cpcVtbl, **cpVtbl; uint32_t refs, cookies; int nsinks; Sink *sinks; Doc doc; } Control;

static int is(const GUID *a, const GUID *b) { return !memcmp(a, b, sizeof *a); }

/* The UTF-8 form of a BSTR in out, or NULL for a null BSTR. */
static char *utf8(BSTR s, char *out, size_t size)
{
	size_t n = 0;
	if (!s)
		return NULL;
	for (; *s && n + 4 < size; s++) {
		uint32_t u = *s;
		if (u >= 0xD800 && u < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
			u = 0x10000 + ((u - 0xD800) << 10) + (*++s - 0xDC00);
		if (u < 0x80)
			out[n++] = u;
		else {
			int extra = u < 0x800 ? 1 : u < 0x10000 ? 2 : 3;
			out[n++] = (extra == 1 ? 0xC0 : extra == 2 ? 0xE0 : 0xF0) | u >> 6 * extra;
			while (extra--)
				out[n++] = 0x80 | (u >> 6 * extra & 63);
		}
	}
	out[n] = 0;
	return out;
}

/* A string argument as the line shows it: quoted, or null. */
static const char *q(BSTR s)
{
	static char buf[4][1024];
	static int next;
	char *b = buf[next++ % 4];
	if (!utf8(s, b + 1, sizeof buf[0] - 2))
		return "null";
	b[0] = '"';
	return strcat(b, "\"");
}

static int say(int r, const char *fmt, ...)
{
	va_list args;
	va_start(args, fmt);
	vfprintf(stderr, fmt, args);
	va_end(args);
	fprintf(stderr, " = %d\n", r);
	return r;
}

static unsigned char *readFile(const char *path, long *len)
{
	FILE *f = path ? fopen(path, "rb") : NULL;
	unsigned char *b = NULL;
	size_t got;
	*len = 0;
	if (!f)
		return NULL;
	do {
		b = realloc(b, *len + 65536);
		got = fread(b + *len, 1, 65536, f);
		*len += got;
	} while (got == 65536);
	if (ferror(f)) {
		free(b);
		b = NULL;
	}
	fclose(f);
	return b;
}

/* The page count of a PDF's bytes, or -1 when they are not a PDF. */
static int pages(const unsigned char *b, long n)
{
	int count = 0;
	if (!b || n < 5 || memcmp(b, "%PDF-", 5))
		return -1;
	for (long i = 0; i + 10 <= n; i++) {
		long j = i + 5 + (b[i + 5] == ' ');
		if (!memcmp(b + i, "/Type", 5) && j + 5 <= n && !memcmp(b + j, "/Page", 5) && (j + 5 == n || b[j + 5] != 's'))
			count++;
	}
	return count ? count : 1;
}

static int readPages(const char *path)
{
	long n;
	unsigned char *b = readFile(path, &n);
	int r = pages(b, n);
	free(b);
	return r;
}

/* Shows a page; a change of page is a new view, after which the forward views are gone. */
static int show(Control *c, int page)
{
	Doc *d = &c->doc;
	int n = d->nviews ? d->view + 1 : 0;
	if (page == d->page)
		return page;
	if (n == 64)
		memmove(d->views, d->views + 1, --n * sizeof *d->views);
	d->views[n] = d->page = page;
	d->view = n;
	d->nviews = n + 1;
	return page;
}

/* Takes b, the bytes of a new document, when they are a PDF. */
static int load(Control *c, unsigned char *b, long n)
{
	int p = pages(b, n);
	if (p < 0) {
		free(b);
		return -1;
	}
	free(c->doc.bytes);
	memset(&c->doc, 0, sizeof c->doc);
	c->doc.bytes = b;
	c->doc.len = n;
	c->doc.pages = p;
	show(c, 1);
	return p;
}

static int loadFile(Control *c, const char *path)
{
	long n;
	unsigned char *b = readFile(path, &n);
	return load(c, b, n);
}

static int go(Control *c, int page)
{
	if (!c->doc.bytes)
		return -1;
	return show(c, page < 1 ? 1 : page > c->doc.pages ? c->doc.pages : page);
}

static int moveView(Control *c, int step)
{
	Doc *d = &c->doc;
	int v = d->view + step;
	if (v < 0 || v >= d->nviews)
		return -1;
	d->view = v;
	return d->page = d->views[v];
}

static int moveMatch(Control *c, int step)
{
	int m = c->doc.match + step;
	if (m < 1 || m > c->doc.matches)
		return -1;
	return c->doc.match = m;
}

static int save(Control *c, const char *path, int replace)
{
	struct stat st;
	FILE *f = NULL;
	int ok;
	if (!c->doc.bytes || !path || (!replace && !stat(path, &st)) || !(f = fopen(path, "wb")))
		return -1;
	ok = fwrite(c->doc.bytes, 1, c->doc.len, f) == (size_t)c->doc.len;
	return fclose(f) == 0 && ok ? 0 : -1;
}

static HRESULT QueryInterface(Control *c, const GUID *iid, void **out)
{
	*out = is(iid, &IID_IUnknown) || is(iid, &IID_IDispatch) || is(iid, &IID_DPDFView) ? (void *)&c->vtbl
		: is(iid, &IID_IConnectionPointContainer) ? (void *)&c->cpcVtbl : NULL;
	if (!*out)
		return E_NOINTERFACE;
	c->refs++;
	return 0;
}

static uint32_t AddRef(Control *c) { return ++c->refs; }

static uint32_t Release(Control *c)
{
	if (--c->refs)
		return c->refs;
	for (int i = 0; i < c->nsinks; i++)
		SLOT(c->sinks[i].sink, 2, uint32_t (*)(void *))(c->sinks[i].sink);
	free(c->sinks);
	free(c->doc.bytes);
	free(c);
	return 0;
}

static HRESULT NotImpl(void) { return E_NOTIMPL; }

static int First(Control *c) { return say(go(c, 1), "First()"); }
static int Last(Control *c) { return say(go(c, c->doc.pages), "Last()"); }
static int Next(Control *c) { return say(go(c, c->doc.page + 1), "Next()"); }
static int Prev(Control *c) { return say(go(c, c->doc.page - 1), "Prev()"); }
static int SetViewType(Control *c, int viewType) { return say(OPEN(c), "SetViewType(%d)", viewType); }

static int SetFileName(Control *c, BSTR filename, BSTR password, int lParams)
{
	char path[4096];
	int r = loadFile(c, utf8(filename, path, sizeof path));
	return say(r, "SetFileName(%s, %s, %d)", q(filename), q(password), lParams);
}

static int InvalidateView(Control *c, int bClear) { return say(OPEN(c), "InvalidateView(%d)", bClear); }

static int SetURL(Control *c, BSTR szFilePath, BSTR szPassword)
{
	char url[4096], *path = utf8(szFilePath, url, sizeof url);
	if (path && !strncmp(path, "file://", 7))
		path += 7;
	else if (path && strstr(path, "://"))
		path = NULL;
	return say(loadFile(c, path), "SetURL(%s, %s)", q(szFilePath), q(szPassword));
}

static int SetRCPath(Control *c, BSTR szRCPath)
{
	char path[4096];
	struct stat st;
	int r = utf8(szRCPath, path, sizeof path) && !stat(path, &st) && S_ISDIR(st.st_mode) ? 0 : -1;
	return say(r, "SetRCPath(%s)", q(szRCPath));
}

static int CloseFile(Control *c)
{
	int r = OPEN(c);
	free(c->doc.bytes);
	memset(&c->doc, 0, sizeof c->doc);
	return say(r, "CloseFile()");
}

static int ShowOutline(Control *c, int bShow) { return say(OPEN(c), "ShowOutline(%d)", bShow); }

static int GetPageSize(Control *c, int lPage, int lx, int ly)
{
	return say(lPage >= 1 && lPage <= c->doc.pages ? 0 : -1, "GetPageSize(%d, %d, %d)", lPage, lx, ly);
}

static int PrintPDF(Control *c, BSTR lpFileName, BSTR lpPassword, int Level, int lParams)
{
	char path[4096];
	int r = readPages(utf8(lpFileName, path, sizeof path));
	return say(r, "PrintPDF(%s, %s, %d, %d)", q(lpFileName), q(lpPassword), Level, lParams);
}

static int OpenMem(Control *c, const short *pBuf, int len, BSTR password)
{
	unsigned char *b = len >= 0 && pBuf ? malloc(len + 1) : NULL;
	if (b)
		memcpy(b, pBuf, len);
	return say(load(c, b, len), "OpenMem(%p, %d, %s)", (void *)pBuf, len, q(password));
}

static int OpenFileDlg(Control *c, int lParam) { return say(loadFile(c, getenv("PDFVIEW_DIALOG")), "OpenFileDlg(%d)", lParam); }
static int NextView(Control *c) { return say(moveView(c, 1), "NextView()"); }
static int PrevView(Control *c) { return say(moveView(c, -1), "PrevView()"); }

static int SearchStr(Control *c, BSTR strKey, int bCaseSensitive, int bAllPages)
{
	char key[4096];
	Doc *d = &c->doc;
	size_t m = utf8(strKey, key, sizeof key) ? strlen(key) : 0;
	if (!d->bytes || !m)
		return say(-1, "SearchStr(%s, %d, %d)", q(strKey), bCaseSensitive, bAllPages);
	d->matches = 0;
	for (long i = 0; i + (long)m <= d->len; i++)
		d->matches += !(bCaseSensitive ? strncmp : strncasecmp)((const char *)d->bytes + i, key, m);
	d->match = d->matches ? 1 : 0;
	return say(d->matches, "SearchStr(%s, %d, %d)", q(strKey), bCaseSensitive, bAllPages);
}

static int SearchNext(Control *c) { return say(moveMatch(c, 1), "SearchNext()"); }
static int SearchPrev(Control *c) { return say(moveMatch(c, -1), "SearchPrev()"); }
static int FitWidth(Control *c) { return say(OPEN(c), "FitWidth()"); }
static int FitHeight(Control *c) { return say(OPEN(c), "FitHeight()"); }

static int RotateLeft(Control *c)
{
	return say(c->doc.bytes ? c->doc.rotation = (c->doc.rotation + 270) % 360 : -1, "RotateLeft()");
}

static int RotateRight(Control *c)
{
	return say(c->doc.bytes ? c->doc.rotation = (c->doc.rotation + 90) % 360 : -1, "RotateRight()");
}

static int SetZoomMode(Control *c, int lZoomMode, float fStep) { return say(OPEN(c), "SetZoomMode(%d, %g)", lZoomMode, fStep); }
static int SetSelectMode(Control *c, int mode) { return say(OPEN(c), "SetSelectMode(%d)", mode); }

static int SaveAs(Control *c, BSTR szFileName, int bReplace)
{
	char path[4096];
	int r = save(c, utf8(szFileName, path, sizeof path), bReplace);
	return say(r, "SaveAs(%s, %d)", q(szFileName), bReplace);
}

static int SaveAsDlg(Control *c, int lParams) { return say(save(c, getenv("PDFVIEW_DIALOG"), 1), "SaveAsDlg(%d)", lParams); }

static int AddImage(Control *c, BSTR szImage, int x, int y, int w, int h, int transparency, int rotate, int lParam)
{
	char path[4096];
	long n;
	unsigned char *b = readFile(utf8(szImage, path, sizeof path), &n);
	int r = c->doc.bytes && b ? c->doc.marks++ : -1;
	free(b);
	return say(r, "AddImage(%s, %d, %d, %d, %d, %d, %d, %d)", q(szImage), x, y, w, h, transparency, rotate, lParam);
}

static int AddText(Control *c, BSTR szText, int x, int y, int transparency, int rotate, int lParam)
{
	int r = c->doc.bytes && szText && *szText ? c->doc.marks++ : -1;
	return say(r, "AddText(%s, %d, %d, %d, %d, %d)", q(szText), x, y, transparency, rotate, lParam);
}

static int DeleteWaterMark(Control *c, int index, int lParam)
{
	int r = index >= 0 && index < c->doc.marks ? --c->doc.marks : -1;
	return say(r, "DeleteWaterMark(%d, %d)", index, lParam);
}

static int SetRCURL(Control *c, BSTR szURL, int lParam) { return say(szURL && *szURL ? 0 : -1, "SetRCURL(%s, %d)", q(szURL), lParam); }

static int PrintNoDlg(Control *c, BSTR szPrinter, int lFrom, int lTo, int lCopy, int Level, int lParams)
{
	int ok = c->doc.bytes && szPrinter && *szPrinter && lFrom >= 1 && lFrom <= lTo && lTo <= c->doc.pages && lCopy >= 1;
	return say(ok ? (lTo - lFrom + 1) * lCopy : -1, "PrintNoDlg(%s, %d, %d, %d, %d, %d)", q(szPrinter), lFrom, lTo, lCopy, Level, lParams);
}

/* The control's registration check stays in force: no code is accepted here. */
static int SetCode(Control *c, BSTR szCode) { return say(-1, "SetCode(%s)", q(szCode)); }

static int SetFullscreen(Control *c, short bFullscreen, int lParams) { return say(OPEN(c), "SetFullscreen(%d, %d)", bFullscreen, lParams); }
static void AboutBox(Control *c) { fprintf(stderr, "AboutBox()\n"); }

static void *ViewVtbl[] = {
	QueryInterface, AddRef, Release, NotImpl, NotImpl, NotImpl, NotImpl,
	First, Last, Next, Prev, SetViewType, SetFileName, InvalidateView, SetURL, SetRCPath, CloseFile,
	ShowOutline, GetPageSize, PrintPDF, OpenMem, OpenFileDlg, NextView, PrevView, SearchStr, SearchNext,
	SearchPrev, FitWidth, FitHeight, RotateLeft, RotateRight, SetZoomMode, SetSelectMode, SaveAs, SaveAsDlg,
	AddImage, AddText, DeleteWaterMark, SetRCURL, PrintNoDlg, SetCode, SetFullscreen, AboutBox
};

static HRESULT CpcQueryInterface(void *p, const GUID *iid, void **out) { return QueryInterface(FROM(p, cpcVtbl), iid, out); }
static uint32_t CpcAddRef(void *p) { return AddRef(FROM(p, cpcVtbl)); }
static uint32_t CpcRelease(void *p) { return Release(FROM(p, cpcVtbl)); }

static HRESULT FindConnectionPoint(void *p, const GUID *iid, void **out)
{
	Control *c = FROM(p, cpcVtbl);
	*out = NULL;
	if (!is(iid, &IID_DPDFViewEvents))
		return CONNECT_E_NOCONNECTION;
	*out = &c->cpVtbl;
	c->refs++;
	return 0;
}

static void *CpcVtbl[] = { CpcQueryInterface, CpcAddRef, CpcRelease, NotImpl, FindConnectionPoint };

static HRESULT CpQueryInterface(void *p, const GUID *iid, void **out)
{
	*out = is(iid, &IID_IUnknown) || is(iid, &IID_IConnectionPoint) ? p : NULL;
	if (!*out)
		return E_NOINTERFACE;
	FROM(p, cpVtbl)->refs++;
	return 0;
}

static uint32_t CpAddRef(void *p) { return AddRef(FROM(p, cpVtbl)); }
static uint32_t CpRelease(void *p) { return Release(FROM(p, cpVtbl)); }

static HRESULT Advise(void *p, void *unknown, uint32_t *cookie)
{
	Control *c = FROM(p, cpVtbl);
	void *sink;
	HRESULT hr = SLOT(unknown, 0, HRESULT (*)(void *, const GUID *, void **))(unknown, &IID_DPDFViewEvents, &sink);
	if (hr)
		return hr;
	c->sinks = realloc(c->sinks, (c->nsinks + 1) * sizeof *c->sinks);
	c->sinks[c->nsinks].cookie = *cookie = ++c->cookies;
	c->sinks[c->nsinks++].sink = sink;
	return 0;
}

static HRESULT Unadvise(void *p, uint32_t cookie)
{
	Control *c = FROM(p, cpVtbl);
	for (int i = 0; i < c->nsinks; i++)
		if (c->sinks[i].cookie == cookie) {
			SLOT(c->sinks[i].sink, 2, uint32_t (*)(void *))(c->sinks[i].sink);
			memmove(c->sinks + i, c->sinks + i + 1, (--c->nsinks - i) * sizeof *c->sinks);
			return 0;
		}
	return CONNECT_E_NOCONNECTION;
}

static void *CpVtbl[] = { CpQueryInterface, CpAddRef, CpRelease, NotImpl, NotImpl, Advise, Unadvise, NotImpl };

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **out)
{
	Control *c;
	HRESULT hr;
	*out = NULL;
	if (!is(clsid, &CLSID_PDFView))
		return REGDB_E_CLASSNOTREG;
	c = calloc(1, sizeof *c);
	c->vtbl = ViewVtbl;
	c->cpcVtbl = CpcVtbl;
	c->cpVtbl = CpVtbl;
	c->refs = 1;
	hr = QueryInterface(c, iid, out);
	Release(c);
	return hr;
}

/* A user's click on the control: Click on each advised sink, in the order advised. */
void PDFViewStandIn_Click(void *control)
{
	Control *c = control;
	for (int i = 0; i < c->nsinks; i++)
		SLOT(c->sinks[i].sink, 7, HRESULT (*)(void *))(c->sinks[i].sink);
}
