/*
 * Stand-in for the blood pressure analyser's vendor library (BPA). It is not the device: it
 * connects at once, holds a set pressure for the time asked (the program calls its routines on
 * worker threads), and reads the pressure back.
 */
#include <unistd.h>

typedef void (*connect_cb)(int connected);

static connect_cb on_connect;
static volatile double pressure_mmHg;

unsigned char BPAInit(connect_cb cb)
{
    on_connect = cb;
    if (cb)
        cb(1);
    return 1;
}

/* Sets the static pressure in mmHg and holds it for hold_ms before returning. */
unsigned char SetPressure(double mmHg, unsigned hold_ms)
{
    if (mmHg < 0)
        return 0;
    pressure_mmHg = mmHg;
    usleep(hold_ms * 1000u);
    return 1;
}

/* Reads the pressure on a channel, in mmHg. */
double ReadPressure(int channel)
{
    (void)channel;
    return pressure_mmHg;
}
