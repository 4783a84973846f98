/*
 * Stand-in for the CMRR tester's vendor library, built as CMRR3 (-DGENERATION=30) or CMRR3+
 * (-DGENERATION=31). It is not the device: it connects at once, reports its generation, and
 * computes the rejection ratio from the common-mode voltage and the residual it was set to.
 */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#ifndef GENERATION
#define GENERATION 30
#endif

struct model_information {
    char product_name1, product_name2, generation_number, model_number;
    int serial_number;
    int year;
};

static int connected;
static double common_mode_V = 10.0;   /* Vrms */
static double residual_mV = 1.0;      /* mV at the output, referred to the input */

unsigned char CMRRConnect(int port, unsigned timeout_ms)
{
    (void)port; (void)timeout_ms;
    connected = 1;
    return 1;
}

unsigned char CMRRGetDeviceInformation(struct model_information *info)
{
    if (!connected || !info)
        return 0;
    info->product_name1 = 'C';
    info->product_name2 = 'M';
    info->generation_number = GENERATION;
    info->model_number = 1;
    info->serial_number = 1;
    info->year = 2026;
    return 1;
}

void CMRRFree(void) { connected = 0; }

char *CMRRGetSerialNumber(void)
{
    char *s = malloc(32);
    if (s)
        snprintf(s, 32, "CMRR%s-000001", GENERATION == 30 ? "3" : "3+");
    return s;
}

/* Sets the common-mode voltage in Vrms at a frequency in Hz. */
unsigned char SetCommonMode(double volts, unsigned hz)
{
    if (volts <= 0 || hz == 0)
        return 0;
    common_mode_V = volts;
    return 1;
}

/* Sets the residual the device under test shows, in mV. */
int SetResidualMv(double millivolts)
{
    if (millivolts <= 0)
        return 0;
    residual_mV = millivolts;
    return 1;
}

/* The rejection ratio in dB: 20 log10(common-mode voltage / residual). */
double MeasureCMRR(int channel)
{
    (void)channel;
    return 20.0 * log10(common_mode_V * 1000.0 / residual_mV);
}
