/* Stand-in for 3danaglyph.dll, the native anaglyph engine that 003's C3danaglyph calls.
   Built as lib3danaglyph.so by 003's project (gcc, Debian's libstb-dev for image files).
   Make3DAnaglyphPair merges a left and a right photo; Make3DAnaglyph makes the pair from one
   photo (the right view is the photo shifted to the left by 1/40 of its width).
   opt is the algorithm: 0 optimized, 1 colored, 2 gray, 3 dark (true anaglyph), 4 yellow/blue.
   Progress (0..100) goes through the callback; the return value is one of the codes below. */
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#define STB_IMAGE_IMPLEMENTATION
#define STB_IMAGE_WRITE_IMPLEMENTATION
#include <stb/stb_image.h>
#include <stb/stb_image_write.h>

enum { A_OK = 0, A_INVALID_PARAMS = 1, A_LOAD_SOURCE = 2, A_MEMORY = 3, A_PROCESS = 4, A_CREATE_RESULT = 5 };

typedef struct { void (*progress)(int); } ProcessCallback;

static int lum(const unsigned char *p) { return (int)(0.299 * p[0] + 0.587 * p[1] + 0.114 * p[2] + 0.5); }

static void merge_pixel(const unsigned char *l, const unsigned char *r, unsigned char *o, int opt)
{
  switch (opt) {
  case 0: o[0] = (unsigned char)(0.7 * l[1] + 0.3 * l[2] + 0.5); o[1] = r[1]; o[2] = r[2]; break;
  case 1: o[0] = l[0]; o[1] = r[1]; o[2] = r[2]; break;
  case 2: o[0] = (unsigned char)lum(l); o[1] = o[2] = (unsigned char)lum(r); break;
  case 3: o[0] = (unsigned char)lum(l); o[1] = 0; o[2] = (unsigned char)lum(r); break;
  default: o[0] = l[0]; o[1] = l[1]; o[2] = (unsigned char)lum(r); break;
  }
}

static int write_image(const char *dst, int w, int h, const unsigned char *px)
{
  const char *ext = strrchr(dst, '.');
  if (ext && (!strcasecmp(ext, ".jpg") || !strcasecmp(ext, ".jpeg")))
    return stbi_write_jpg(dst, w, h, 3, px, 95);
  if (ext && !strcasecmp(ext, ".bmp"))
    return stbi_write_bmp(dst, w, h, 3, px);
  if (ext && !strcasecmp(ext, ".tga"))
    return stbi_write_tga(dst, w, h, 3, px);
  return stbi_write_png(dst, w, h, 3, px, w * 3);
}

/* shift > 0: the right view is the left photo moved left by shift pixels (single-image mode). */
static int merge(const unsigned char *lp, int lw, int lh, const unsigned char *rp, int rw, int rh,
                 int shift, const char *dst, ProcessCallback cb, int opt)
{
  int w = lw < rw ? lw : rw, h = lh < rh ? lh : rh, x, y, last = -1;
  unsigned char *out = malloc((size_t)w * h * 3);
  if (!out)
    return A_MEMORY;
  for (y = 0; y < h; y++) {
    for (x = 0; x < w; x++) {
      int rx = shift ? (x + shift < w ? x + shift : w - 1) : x;
      merge_pixel(lp + ((size_t)y * lw + x) * 3, rp + ((size_t)y * rw + rx) * 3, out + ((size_t)y * w + x) * 3, opt);
    }
    int pct = (int)((y + 1) * 100L / h);
    if (cb.progress && pct != last)
      cb.progress(last = pct);
  }
  int ok = write_image(dst, w, h, out);
  free(out);
  return ok ? A_OK : A_CREATE_RESULT;
}

int Make3DAnaglyphPair(const char *src1, const char *src2, const char *dst, ProcessCallback cb, int opt)
{
  int lw, lh, rw, rh, n, rc;
  if (!src1 || !src2 || !dst || !*dst || opt < 0 || opt > 4)
    return A_INVALID_PARAMS;
  unsigned char *l = stbi_load(src1, &lw, &lh, &n, 3);
  unsigned char *r = l ? stbi_load(src2, &rw, &rh, &n, 3) : NULL;
  if (!l || !r) {
    stbi_image_free(l);
    return A_LOAD_SOURCE;
  }
  rc = merge(l, lw, lh, r, rw, rh, 0, dst, cb, opt);
  stbi_image_free(l);
  stbi_image_free(r);
  return rc;
}

int Make3DAnaglyph(const char *src, const char *dst, ProcessCallback cb, int opt)
{
  int w, h, n, rc;
  if (!src || !dst || !*dst || opt < 0 || opt > 4)
    return A_INVALID_PARAMS;
  unsigned char *p = stbi_load(src, &w, &h, &n, 3);
  if (!p)
    return A_LOAD_SOURCE;
  rc = merge(p, w, h, p, w, h, w / 40 > 0 ? w / 40 : 1, dst, cb, opt);
  stbi_image_free(p);
  return rc;
}
