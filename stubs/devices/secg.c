/*
 * Stand-in for the single channel ECG simulator's vendor library (SECG4, or SECG5 when built
 * with -DSECG5). It is not the device: it connects at once, remembers what the test sets and
 * reads it back, and streams a sine of the set amplitude to the registered chart callback.
 * No licence key is made here: GetLicenseKey returns the bytes last written by
 * WriteLicenseKey, zeros at first.
 */
#include <math.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#ifdef SECG5
#define LICENSE_KEY_LEN 64
#define HW_VERSION "5.0"
#else
#define LICENSE_KEY_LEN 24
#define HW_VERSION "4.0"
#endif

typedef void (*connect_cb)(int connected);
typedef void (*time_amp_cb)(double t, double amp);

static connect_cb on_connect;
static unsigned char license_key[LICENSE_KEY_LEN];
static volatile double amplitude = 1.0;   /* mV */
static volatile double frequency = 1.0;   /* Hz */
static volatile time_amp_cb on_sample, on_pacing;
static pthread_t streamer;
static pthread_mutex_t stream_lock = PTHREAD_MUTEX_INITIALIZER;
static int streaming;

static char *dup_str(const char *s)
{
    char *p = malloc(strlen(s) + 1);
    if (p)
        strcpy(p, s);
    return p;
}

char *GetHWInfo(void) { return dup_str("SECG-SIM-0001"); }
char *GetFWVersion(void) { return dup_str("1.0.0"); }
char *GetHWVersion(void) { return dup_str(HW_VERSION); }

unsigned char *GetLicenseKey(void) { return license_key; }

void WriteLicenseKey(unsigned char **key, int len, int offset)
{
    if (!key || !*key || offset < 0 || len < 0 || offset + len > LICENSE_KEY_LEN)
        return;
    memcpy(license_key + offset, *key, (size_t)len);
}

void RegistConnectCB(connect_cb cb) { on_connect = cb; }

unsigned char InitSECG(void)
{
    if (on_connect)
        on_connect(1);
    return 1;
}

unsigned char AutoConnectSECG(connect_cb cb, unsigned timeout_ms, unsigned port)
{
    (void)timeout_ms; (void)port;
    on_connect = cb;
    if (cb)
        cb(1);
    return 1;
}

/* Sets the output sine: amplitude in mV, frequency in mHz. */
unsigned char SetSineWave(double amplitude_mV, unsigned frequency_mHz)
{
    if (amplitude_mV < 0 || frequency_mHz == 0)
        return 0;
    amplitude = amplitude_mV;
    frequency = frequency_mHz / 1000.0;
    return 1;
}

/* Reads back the amplitude the simulator outputs on a lead, in mV. */
double ReadAmplitude(int lead)
{
    (void)lead;
    return amplitude;
}

/* Reads back the output period in ms, as 1000 / frequency. */
double ReadPeriod(int lead)
{
    (void)lead;
    return 1000.0 / frequency;
}

/* Sends a sample every 10 ms, and a pacing sample of zero every 100 ms, until both
 * callbacks are cleared. */
static void *stream(void *arg)
{
    long n;
    (void)arg;
    for (n = 0;; n++) {
        double t = n * 0.01;
        time_amp_cb cb, pacing;
        pthread_mutex_lock(&stream_lock);
        cb = on_sample, pacing = on_pacing;
        streaming = cb || pacing;
        pthread_mutex_unlock(&stream_lock);
        if (!cb && !pacing)
            return NULL;
        if (cb)
            cb(t, amplitude * sin(2 * M_PI * frequency * t));
        if (pacing && n % 10 == 0)
            pacing(t, 0.0);
        usleep(10000);
    }
}

static void start_stream(void)
{
    pthread_mutex_lock(&stream_lock);
    if (!streaming && pthread_create(&streamer, NULL, stream, NULL) == 0) {
        pthread_detach(streamer);
        streaming = 1;
    }
    pthread_mutex_unlock(&stream_lock);
}

void RegisterTimeAmpCB(time_amp_cb cb) { on_sample = cb; start_stream(); }
void RegisterPacingTimeAmpCB(time_amp_cb cb) { on_pacing = cb; start_stream(); }
