/* Stand-in for the Windows theme library (uxtheme.dll): there are no visual styles here, so no theme data is opened and nothing is drawn. */
#include <stdint.h>
#include <stddef.h>

#define E_HANDLE ((intptr_t)(int32_t)0x80070006)

/* No theme for any class list: NULL, as Windows returns with visual styles off. */
void *OpenThemeData(void *hwnd, const uint16_t *classList)
{
    return NULL;
}

/* Without theme data there is nothing to draw. */
intptr_t DrawThemeBackground(void *hTheme, void *hdc, int32_t partId, int32_t stateId, const void *rect, const void *clipRect)
{
    return E_HANDLE;
}
