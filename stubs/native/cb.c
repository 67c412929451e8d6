/* Stand-in for TfmCECB.dll: the exports ending in Cb, which take a window handle and an event id
 * where the sensor library takes a callback, on the state of libtfmCE.so. A callback is sent by
 * calling the handle with the event id as the message and the callback's data as lParam. */
#include <unistd.h>
#include "tfmce.h"

#define PT_NAVIGBITS_FINGER 0x1
#define PT_NAVIGBITS_CALIB_OVER 0x4
#define CALIB_EVENTS 5
#define PT_CLICKCALIB_FACTORY_TAP_CALIBRATION 6
#define PT_SLEEP_STOP 0
#define PT_WAKEUP_CAUSE_HOST 0
#define PT_WAKEUP_CAUSE_FINGER 1
#define PT_GUIMSG_GOOD_IMAGE 0
#define PT_GUIMSG_NO_FINGER 1

static pt_window window(void *hwnd, uint32_t event)
{
	pt_window w = { (pt_wndproc)hwnd, event };
	return w;
}

/* What a call with a parameter out of range gives, once its connection is found open. */
static PtStatus invalid_parameter(intptr_t h)
{
	OPEN_CONN(h);
	return PT_STATUS_INVALID_PARAMETER;
}

PtStatus PTInitializeCb(void)
{
	return PTInitialize();
}

PtStatus PTSetGUICallbacksCb(intptr_t h, void *hwnd, uint32_t event)
{
	OPEN_CONN(h);
	c->gui = window(hwnd, event);
	return st;
}

PtStatus PTSetWTXCallbackCb(intptr_t h, void *hwnd, uint32_t event)
{
	OPEN_CONN(h);
	c->wtx = window(hwnd, event);
	return st;
}

/* Sends the finger's position every period ms: the offset of the image's grey-weighted centre
 * from the middle of the image. It ends when the callback answers PT_CANCEL or the finger is
 * gone; with last set, after CALIB_EVENTS events too, the last of them marked with last. */
static PtStatus navigate(intptr_t h, int32_t period, pt_window w, uint16_t last)
{
	struct { int16_t dx, dy; uint16_t bits; } d;
	uint64_t sum, sx, sy, i;
	int n, on, over;

	OPEN_CONN(h);
	for (n = 1; w.proc; n++) {
		on = pt_read_finger();
		sum = sx = sy = 0;
		for (i = 0; on && i < (uint64_t)pt_last.rows * IMAGE_WIDTH; i++) {
			sum += pt_last.pixels[i];
			sx += pt_last.pixels[i] * (i % IMAGE_WIDTH);
			sy += pt_last.pixels[i] * (i / IMAGE_WIDTH);
		}
		d.dx = sum ? (int64_t)(sx / sum) - IMAGE_WIDTH / 2 : 0;
		d.dy = sum ? (int64_t)(sy / sum) - pt_last.rows / 2 : 0;
		over = !on || (last && n == CALIB_EVENTS);
		d.bits = (on ? PT_NAVIGBITS_FINGER : 0) | (over ? last : 0);
		if (pt_send(w, &d) == PT_CANCEL || over)
			break;
		usleep(period > 0 ? period * 1000 : 0);
	}
	return st;
}

PtStatus PTNavigateCb(intptr_t h, int32_t period, void *hwnd, uint32_t event)
{
	return navigate(h, period, window(hwnd, event), 0);
}

PtStatus PTClickCalibrateCb(intptr_t h, uint32_t type, int32_t period, void *hwnd, uint32_t event)
{
	if (type > PT_CLICKCALIB_FACTORY_TAP_CALIBRATION)
		return invalid_parameter(h);
	return navigate(h, period, window(hwnd, event), PT_NAVIGBITS_CALIB_OVER);
}

/* Sleeps until a finger is on the sensor, or the idle callback answers PT_SLEEP_STOP. */
static PtStatus sleep_until_woken(intptr_t h, pt_window idle, uint32_t *cause)
{
	OPEN_CONN(h);
	*cause = PT_WAKEUP_CAUSE_FINGER;
	while (!pt_read_finger()) {
		if (idle.proc && pt_send(idle, NULL) == PT_SLEEP_STOP) {
			*cause = PT_WAKEUP_CAUSE_HOST;
			break;
		}
		usleep(POLL_MS * 1000);
	}
	return st;
}

PtStatus PTSleepCb(intptr_t h, uint32_t mode, void *hwnd, uint32_t event, uint32_t *cause)
{
	if (mode > 1)
		return invalid_parameter(h);
	return sleep_until_woken(h, window(hwnd, event), cause);
}

PtStatus PTSleepThenGrabCb(intptr_t h, void *hwnd, uint32_t event, uint8_t type, int32_t timeout, uint32_t assess,
                           uint32_t *cause, uint32_t *message, uint8_t **grabbed, const uint8_t *sign_data,
                           uint8_t **signature)
{
	PtStatus st = sleep_until_woken(h, window(hwnd, event), cause);

	if (st == PT_STATUS_OK && *cause == PT_WAKEUP_CAUSE_FINGER)
		st = PTGrab(h, type, timeout, assess, grabbed, sign_data, signature);
	*message = st == PT_STATUS_OK && *grabbed ? PT_GUIMSG_GOOD_IMAGE : PT_GUIMSG_NO_FINGER;
	return st;
}

PtStatus PTSleepThenCaptureCb(intptr_t h, void *hwnd, uint32_t event, uint8_t purpose, int32_t timeout,
                              uint32_t *cause, uint32_t *message, uint8_t **captured, uint8_t **audit,
                              const uint8_t *sign_data, uint8_t **signature)
{
	PtStatus st = sleep_until_woken(h, window(hwnd, event), cause);

	if (st == PT_STATUS_OK && *cause == PT_WAKEUP_CAUSE_FINGER)
		st = PTCapture(h, purpose, captured, timeout, audit, sign_data, signature);
	*message = st == PT_STATUS_OK && *captured ? PT_GUIMSG_GOOD_IMAGE : PT_GUIMSG_NO_FINGER;
	return st;
}
