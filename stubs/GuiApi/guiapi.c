/*
 * Stand-in for GUIAPI.DLL, the native diagnostics engine behind Dorvodor.Xvds, with its RP1210
 * adapters and the vehicle they reach. It exports the WI_* entry points Dorvodor.Xvds calls and
 * simulates one vehicle: three controllers (and one secondary) found by a scan, categories of
 * datapoints whose values change over time, fault codes that can be read and cleared,
 * vehicle-app commands with their prompts, recording and playback, the engine's dictionary and
 * its log file. Callbacks are called from the engine's own threads.
 * Strings from and to managed code are UTF-16 (CharSet.Unicode); name buffers (byte[]) are ASCII.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

typedef uint16_t wc;
typedef short R;

enum { OK = 0, E_FAIL = 1, E_HANDLE = 5, E_NOTFOUND = 20, E_BUFSIZE = 21, E_INDEX = 49, E_MEMORY = 42, E_UNINIT = 43, E_PARAM = 51, E_CANCEL = 94 };

/* ---------- text helpers ---------- */
static void wput(wc *d, int cap, const char *s) { int i = 0; if (!d || cap <= 0) return; for (; s && s[i] && i < cap - 1; i++) d[i] = (unsigned char)s[i]; d[i] = 0; }
static void wget(char *d, int cap, const wc *s) { int i = 0; for (; s && s[i] && i < cap - 1; i++) d[i] = (char)s[i]; d[i] = 0; }
static void aput(unsigned char *d, int cap, const char *s) { if (d && cap > 0) { memset(d, 0, cap); if (s) strncpy((char *)d, s, cap - 1); } }

/* ---------- the vehicle ---------- */
typedef struct { int id, ecu; short proto; const char *lng, *shrt, *app, *ecuName; int parent; } Ctrl;
static const Ctrl ctrls[] = {
    {1, 0, 2, "Engine #1", "ENG", "Engine Application", "ECM", 0},
    {2, 3, 2, "Transmission #1", "TRN", "Transmission Application", "TCM", 0},
    {3, 11, 2, "Brakes - System Controller", "ABS", "Brake Application", "EBCM", 0},
    {4, 61, 2, "Aftertreatment #1", "ACM", "Aftertreatment Application", "ACM", 1},
};
#define NCTRL 4
static const char *makes[NCTRL] = {"Torlalor", "Torronix", "Meritor", "Torlalor"}; /* each controller's make, one the shell's analytics list */
static const char *VIN = "1DRVD0R5XKA123456";

typedef struct { int id; const char *sym, *name; short type; } Cat;
static const Cat cats[] = {{10, "ENG_DATA", "Engine Data", 1}, {11, "ENG_TESTS", "Tests", 3}, {12, "CALIBRATIONS", "Calibrations", 2}, {13, "FREEZE_FRAME", "Freeze Frame", 4}};
#define NCAT 4

typedef struct { unsigned id; int udi; const char *sym, *lng, *alt, *eu, *mu; const char *emin, *emax, *mmin, *mmax; int cat, ff, isEnum, ro; } Dp;
static const Dp dps[] = {
    {101, 54, "RPM", "Engine Speed", "Eng Spd", "rpm", "rpm", "0", "3000", "0", "3000", 0, 1, 0, 1},
    {102, 55, "ECT", "Engine Coolant Temperature", "Coolant", "degF", "degC", "-40", "300", "-40", "149", 0, 1, 0, 1},
    {103, 76, "VOLT", "Battery Voltage", "Batt", "V", "V", "0", "32", "0", "32", 0, 0, 0, 1},
    {104, 716, "FAN", "Fan Drive State", "Fan", "", "", "0", "1", "0", "1", 0, 0, 1, 1},
    {105, 8, "TRIP", "Trip Distance", "Trip", "mi", "km", "0", "99999", "0", "160933", 0, 0, 0, 1},
    {201, 0, "DPF_REGEN", "DPF Regeneration", "Regen", "", "", "", "", "", "", 1, 0, 0, 0},
    {202, 0, "CYL_CUTOUT", "Cylinder Cutout Test", "Cutout", "", "", "", "", "", "", 1, 0, 0, 0},
    {301, 0, "LOW_IDLE", "Low Idle Speed", "Idle", "rpm", "rpm", "600", "1000", "600", "1000", 2, 0, 0, 0},
};
#define NDP 8

typedef struct { unsigned group; long long bin; int key; const char *desc, *alt, *sym, *spn, *fmi, *fmiDesc, *flash, *tips; unsigned related[2]; } Fault;
static const Fault faults[] = {
    {7001, 110000, 1, "Engine Coolant Temperature - Data Valid But Above Normal Range", "Coolant Temp High", "ECT_HIGH", "110", "0", "Data valid but above normal operational range", "151", "Check the coolant level and the fan drive.", {102, 101}},
    {7001, 168001, 2, "Battery Potential - Data Valid But Below Normal Range", "Battery Low", "VOLT_LOW", "168", "1", "Data valid but below normal operational range", "135", "Check the battery and the charging system.", {103, 0}},
    {7002, 190015, 3, "Engine Overspeed Event", "Overspeed", "OVERSPEED", "190", "15", "Data valid but above normal range, least severe", "0", "Review the vehicle's downhill speed.", {101, 0}},
};
#define NFAULT 3
static const unsigned groups[2] = {7001, 7002};
static const char *attrNames[] = {"Id", "IdType", "Spn", "Fmi", "FmiDescription", "FlashCode", "Occurrences", "FaultCodeIsActive", "Status"};
static const char *attrLabels[] = {"ID", "Type", "SPN", "FMI", "FMI Description", "Flash Code", "Occurrences", "Active", "Status"};
#define NATTR 9

/* ---------- engine state ---------- */
typedef void (*ConnCb)(int, short);
typedef void (*DpCb)(int, unsigned, unsigned, int, const wc *, const wc *, const wc *, const wc *);
typedef void (*FaultCb)(int, int, unsigned, long long, const unsigned char *, unsigned, int);
typedef void (*FaultInfoCb)(int, const wc *, const wc *, int, int, const char *);
typedef void (*GeneralCb)(int, const wc *, const wc *, short, const wc *, int);
typedef void (*DataInputCb)(int, const wc *, const wc *, short, const wc *, const wc *, const wc *, int);
typedef void (*GaugeCb)(int, const wc *, const wc *, int, int, int, const wc *, int);
typedef void (*GenericCb)(const wc *, int, int, int *);
typedef void (*GenericInputCb)(const wc *, int, int, int *, char *, int, char);
typedef void (*PowerCb)(void *, int, short, int);
typedef void (*PlaybackCb)(int, int);
typedef void (*RecordCb)(int);

static struct { ConnCb conn; DpCb dp; FaultCb fault; FaultInfoCb info; GeneralCb general; DataInputCb input; GaugeCb gauge; GenericCb generic; GenericInputCb genericInput; PowerCb power; void *powerParam; short powerCookie; PlaybackCb playback; RecordCb record; } cb;

#define MAXMOD 16
#define MAXSUB 16
typedef struct {
    int used, handle, moduleId, playback, unit, abort, connPending, connStatus;
    unsigned subs[MAXSUB]; char last[MAXSUB][64]; int nsubs, sendCurrent;
    int faultCookie[2]; int active[NFAULT], occ[NFAULT], sent[NFAULT], received;
    int responded, sel; char resp[256];
    int idle; char selected[64];
} Module;
static Module mods[MAXMOD];
static pthread_mutex_t mx = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t cv = PTHREAD_COND_INITIALIZER;
static pthread_t engine;
static int started, initialized, tick, nextHandle = 1000, nextCookie = 1, scanned;
static char transport[64], language[16];
static double tripBase;
static int powerSource = 1, battery = 100, powerSent = -1;
static char dictK[32][64], dictV[32][256];
static int ndict, connectedKey = 1, connectedSent = 1;

/* log */
static FILE *logFile; static char logName[512]; static int logAuthors[16], nLogAuthors;

/* recording and playback */
typedef struct { int mod; unsigned vdsid; int ms; char val[4][64]; } Sample;
#define MAXSAMPLE 4000
static struct { int session, recording, startTick, length; short trigger; int nbm, bmType[32], bmMs[32]; int nsamples; Sample *samples; } rec;
static struct { int session, total, pos, playing, moved, nmods, modIds[8], handles[8], nids[8], ids[8][NDP], nbm, bmType[32], bmMs[32], nsamples; Sample *samples; } pb;

static Module *mod(int h) { for (int i = 0; i < MAXMOD; i++) if (mods[i].used && mods[i].handle == h) return &mods[i]; return NULL; }
static const Dp *dp(unsigned id) { for (int i = 0; i < NDP; i++) if (dps[i].id == id) return &dps[i]; return NULL; }
static int faultIndex(unsigned group, long long bin) { for (int i = 0; i < NFAULT; i++) if (faults[i].group == group && faults[i].bin == bin) return i; return -1; }
static int groupIndex(unsigned group) { return group == groups[0] ? 0 : group == groups[1] ? 1 : -1; }
static const char *dictGet(const char *k) { for (int i = 0; i < ndict; i++) if (!strcmp(dictK[i], k)) return dictV[i]; return NULL; }

static Module *addModule(int moduleId, int playback) {
    for (int i = 0; i < MAXMOD; i++) if (!mods[i].used) {
        Module *m = &mods[i]; memset(m, 0, sizeof *m);
        m->used = 1; m->handle = nextHandle++; m->moduleId = moduleId; m->playback = playback; m->unit = 1; m->idle = 700;
        m->connPending = 1; m->connStatus = 0;
        for (int f = 0; f < NFAULT; f++) { m->active[f] = f != 1; m->occ[f] = f == 0 ? 3 : f == 1 ? 0 : 1; m->sent[f] = -1; }
        return m;
    }
    return NULL;
}

/* the values a datapoint has now: raw, english, metric, alternate */
static void values(Module *m, unsigned id, char v[4][64]) {
    int t = tick; double e = 0, me = 0; const char *txt = NULL;
    switch (id) {
    case 101: e = me = 650 + (t * 40) % 1200; break;
    case 102: e = 160 + t % 40; me = (e - 32) * 5 / 9; break;
    case 103: e = me = 12.0 + (t % 10) / 10.0; break;
    case 104: txt = (t / 20) % 2 ? "On" : "Off"; e = me = (t / 20) % 2; break;
    case 105: e = t * 0.01 - tripBase; me = e * 1.609344; break;
    case 301: e = me = m ? m->idle : 700; break;
    default: v[0][0] = v[1][0] = v[2][0] = v[3][0] = 0; return;
    }
    snprintf(v[0], 64, "%d", (int)e);
    if (txt) { snprintf(v[1], 64, "%s", txt); snprintf(v[2], 64, "%s", txt); }
    else { snprintf(v[1], 64, "%.1f", e); snprintf(v[2], 64, "%.1f", me); }
    snprintf(v[3], 64, "%s", v[1]);
}

/* ---------- events, fired outside the lock ---------- */
enum { EV_CONN, EV_DP, EV_FAULT, EV_INFO, EV_POWER, EV_PLAY };
typedef struct { int kind, h, a, b, c; unsigned id; long long bin; char s[4][256]; unsigned char bytes[8]; } Ev;
static Ev evs[512]; static int nev;
static Ev *ev(int kind, int h) { if (nev >= 512) return NULL; Ev *e = &evs[nev++]; memset(e, 0, sizeof *e); e->kind = kind; e->h = h; return e; }

static void fire(Ev *e) {
    wc w[4][256]; for (int i = 0; i < 4; i++) wput(w[i], 256, e->s[i]);
    switch (e->kind) {
    case EV_CONN: if (cb.conn) cb.conn(e->h, (short)e->a); break;
    case EV_DP: if (cb.dp) cb.dp(e->h, e->id, (unsigned)e->a, e->b, w[0], w[1], w[2], w[3]); break;
    case EV_FAULT: if (cb.fault) cb.fault(e->h, (int)e->id, (unsigned)e->a, e->bin, e->bytes, 2, e->b); break;
    case EV_INFO: if (cb.info) { char name[256]; aput((unsigned char *)name, 256, e->s[2]); cb.info(e->h, w[0], w[1], 1, e->a, name); } break;
    case EV_POWER: if (cb.power) cb.power(cb.powerParam, e->a, (short)e->b, e->c); break;
    case EV_PLAY: if (cb.playback) cb.playback(e->h, e->a); break;
    }
}

static void sampleDp(Module *m, unsigned id, int reason, int i) {
    char v[4][64]; values(m, id, v);
    if (!v[1][0] || (reason && !strcmp(m->last[i], v[1]))) return;
    snprintf(m->last[i], 64, "%s", v[1]);
    Ev *e = ev(EV_DP, m->handle); if (!e) return;
    e->id = id; e->a = tick * 50; e->b = reason; for (int k = 0; k < 4; k++) snprintf(e->s[k], 256, "%s", v[k]);
    if (rec.recording && rec.nsamples < MAXSAMPLE) {
        Sample *s = &rec.samples[rec.nsamples++]; s->mod = m->moduleId; s->vdsid = id; s->ms = (tick - rec.startTick) * 50;
        memcpy(s->val, v, sizeof v);
    }
}

static void step(void) {
    nev = 0; tick++;
    for (int i = 0; i < MAXMOD; i++) {
        Module *m = &mods[i]; if (!m->used) continue;
        if (m->connPending && cb.conn) { Ev *e = ev(EV_CONN, m->handle); if (e) e->a = m->connStatus; m->connPending = 0; }
        if (m->playback) continue;
        for (int s = 0; s < m->nsubs; s++) sampleDp(m, m->subs[s], m->sendCurrent ? 0 : 1, s);
        m->sendCurrent = 0;
        for (int f = 0; f < NFAULT; f++) {
            int g = groupIndex(faults[f].group);
            if (!m->faultCookie[g] || m->sent[f] == m->active[f]) continue;
            m->sent[f] = m->active[f]; m->received++;
            Ev *e = ev(EV_FAULT, m->handle); if (!e) continue;
            e->id = faults[f].group; e->a = tick * 50; e->bin = faults[f].bin; e->b = faults[f].key;
            e->bytes[0] = (unsigned char)m->active[f]; e->bytes[1] = (unsigned char)m->occ[f];
            if (g == 0 && m->active[f]) {
                Ev *x = ev(EV_INFO, m->handle); if (!x) continue;
                snprintf(x->s[0], 256, "SPN %s FMI %s", faults[f].spn, faults[f].fmi); snprintf(x->s[1], 256, "%s", faults[f].desc);
                snprintf(x->s[2], 256, "%s", cats[3].sym); x->a = cats[3].id;
            }
        }
    }
    if (connectedKey != connectedSent && cb.conn) {
        for (int i = 0; i < MAXMOD; i++) if (mods[i].used && !mods[i].playback) { Ev *e = ev(EV_CONN, mods[i].handle); if (e) e->a = connectedKey ? 2 : 1; }
        connectedSent = connectedKey;
    }
    if (cb.power) {
        if (powerSource == 2 && tick % 10 == 0 && battery > 0) battery--;
        int state = powerSource * 1000 + battery;
        if (state != powerSent) { Ev *e = ev(EV_POWER, 0); if (e) { e->a = powerSource; e->b = powerSource == 2 ? (battery < 30 ? 2 : 1) : 9; e->c = battery; } powerSent = state; }
    }
    if (pb.session && (pb.playing || pb.moved)) {
        int from = pb.pos, to = pb.playing ? (pb.pos + 100 < pb.total ? pb.pos + 100 : pb.total) : pb.pos;
        for (int i = 0; pb.playing && i < pb.nsamples; i++) {
            Sample *s = &pb.samples[i]; if (s->ms <= from || s->ms > to) continue;
            for (int k = 0; k < pb.nmods; k++) if (pb.modIds[k] == s->mod) {
                Ev *e = ev(EV_DP, pb.handles[k]); if (!e) break; e->id = s->vdsid; e->a = s->ms; e->b = 1;
                for (int j = 0; j < 4; j++) snprintf(e->s[j], 256, "%s", s->val[j]);
            }
        }
        pb.pos = to; if (pb.pos >= pb.total) pb.playing = 0;
        Ev *e = ev(EV_PLAY, pb.session); if (e) e->a = pb.pos; pb.moved = 0;
    }
}

static void *engineMain(void *arg) {
    (void)arg;
    for (;;) {
        usleep(50000);
        pthread_mutex_lock(&mx);
        if (!started || !pthread_equal(pthread_self(), engine)) { pthread_mutex_unlock(&mx); break; }
        if (initialized) step(); else nev = 0;
        int n = nev; static Ev local[512]; memcpy(local, evs, n * sizeof(Ev));
        pthread_mutex_unlock(&mx);
        for (int i = 0; i < n; i++) fire(&local[i]);
    }
    return NULL;
}

/* ends the engine thread (a process that has used the engine can then exit); one calling from a callback leaves it to end alone */
static void stopEngine(void) {
    pthread_mutex_lock(&mx); int was = started; started = 0; pthread_mutex_unlock(&mx);
    if (was) { if (pthread_equal(pthread_self(), engine)) pthread_detach(engine); else pthread_join(engine, NULL); }
}

/* ---------- start, stop, dictionary ---------- */
R WI_Initialize(const wc *tr, const wc *lang) {
    pthread_mutex_lock(&mx);
    memset(mods, 0, sizeof mods); memset(&cb, 0, sizeof cb);
    wget(transport, sizeof transport, tr); wget(language, sizeof language, lang);
    if (!language[0]) strcpy(language, "eng");
    initialized = 1; tick = 0; tripBase = 0; powerSent = -1; powerSource = 1; battery = 100; scanned = 0; connectedKey = connectedSent = 1; ndict = 0;
    if (!rec.samples) rec.samples = calloc(MAXSAMPLE, sizeof(Sample));
    if (!started) { started = 1; pthread_create(&engine, NULL, engineMain, NULL); }
    pthread_mutex_unlock(&mx);
    return OK;
}
R WI_Destroy(void) { stopEngine(); pthread_mutex_lock(&mx); initialized = 0; memset(mods, 0, sizeof mods); pthread_mutex_unlock(&mx); return OK; }

R WI_GetDictionaryValue(const wc *key, wc *value, short *size) {
    char k[64]; wget(k, sizeof k, key);
    pthread_mutex_lock(&mx);
    const char *v = !strcmp(k, "Transport") ? transport : !strcmp(k, "Language") ? language : dictGet(k);
    R r = OK;
    if (!v) r = E_NOTFOUND;
    else if ((int)strlen(v) >= *size) { *size = (short)(strlen(v) + 1); r = E_BUFSIZE; }
    else { wput(value, *size, v); *size = (short)strlen(v); }
    pthread_mutex_unlock(&mx);
    return r;
}
R WI_SetDictionaryValue(const wc *key, const wc *value) {
    char k[64], v[256]; wget(k, sizeof k, key); wget(v, sizeof v, value);
    if (!k[0]) return E_PARAM;
    pthread_mutex_lock(&mx);
    int i = 0; while (i < ndict && strcmp(dictK[i], k)) i++;
    if (i == ndict && ndict < 32) ndict++;
    if (i < 32) { strcpy(dictK[i], k); strcpy(dictV[i], v); }
    if (!strcmp(k, "VehicleConnected")) connectedKey = atoi(v) != 0;
    if (!strcmp(k, "PowerSource")) powerSource = atoi(v);
    pthread_mutex_unlock(&mx);
    return i < 32 ? OK : E_MEMORY;
}

/* ---------- callbacks ---------- */
#define SETCB(name, field, type) R name(type f) { pthread_mutex_lock(&mx); cb.field = f; pthread_mutex_unlock(&mx); return OK; }
SETCB(WI_SetConnectionStatusCallBack, conn, ConnCb)
SETCB(WI_SetDPNotifyWithReasonCallBack, dp, DpCb)
SETCB(WI_SetFaultCodeCallBack, fault, FaultCb)
SETCB(WI_SetFaultInfoCallBack, info, FaultInfoCb)
SETCB(WI_SetGeneralMsgCallBack, general, GeneralCb)
SETCB(WI_SetDataInputMsgCallBack, input, DataInputCb)
SETCB(WI_SetGaugeMsgCallBack, gauge, GaugeCb)
SETCB(WI_SetGenericMsgCallBack, generic, GenericCb)
SETCB(WI_SetGenericDataInputMsgCallBack, genericInput, GenericInputCb)
SETCB(WI_SetPlaybackStatusCallBack, playback, PlaybackCb)
SETCB(WI_SetRecordingCompleteCallBack, record, RecordCb)
R WI_ClearPlaybackStatusCallBack(void) { return WI_SetPlaybackStatusCallBack(NULL); }
R WI_ClearRecordingCompleteCallBack(void) { return WI_SetRecordingCompleteCallBack(NULL); }
R WI_ClearAllCallbacks(void) { stopEngine(); pthread_mutex_lock(&mx); memset(&cb, 0, sizeof cb); pthread_mutex_unlock(&mx); return OK; }

R WI_SubscribePowerNotifications(short *cookie, PowerCb f, void **param) {
    pthread_mutex_lock(&mx); cb.power = f; cb.powerParam = param ? *param : NULL; cb.powerCookie = (short)nextCookie++; *cookie = cb.powerCookie; powerSent = -1; pthread_mutex_unlock(&mx);
    return OK;
}
R WI_UnsubscribePowerNotifications(short cookie) {
    pthread_mutex_lock(&mx); R r = cookie == cb.powerCookie && cb.power ? OK : E_PARAM; if (!r) cb.power = NULL; pthread_mutex_unlock(&mx); return r;
}
R WI_GetCurrentPowerState(int *source, short *status, unsigned *percent) {
    pthread_mutex_lock(&mx); *source = powerSource; *status = powerSource == 2 ? (battery < 30 ? 2 : 1) : 9; *percent = battery; pthread_mutex_unlock(&mx); return OK;
}

/* ---------- scan ---------- */
static void item(unsigned char *b, const Ctrl *c) {
    memset(b, 0, 3176);
    memcpy(b, &c->id, 4); memcpy(b + 4, &c->ecu, 4); memcpy(b + 8, &c->proto, 2);
    short adapter = 1, variant = 0, address = (short)c->ecu, aux = 0; memcpy(b + 10, &adapter, 2); memcpy(b + 12, &variant, 2); memcpy(b + 14, &address, 2); memcpy(b + 16, &aux, 2);
    b[18] = c->parent == 0;
    aput(b + 32, 256, c->lng); aput(b + 288, 64, c->shrt); aput(b + 352, 256, c->app); aput(b + 608, 64, c->ecuName);
    aput(b + 672, 32, VIN); aput(b + 704, 64, makes[c - ctrls]); aput(b + 1024, 256, c->lng);
}
R WI_SetDefaultVehicleAdapter(short a) { (void)a; return OK; }
R WI_RefreshAutoIDList(short mode) { pthread_mutex_lock(&mx); R r = initialized ? OK : E_UNINIT; if (!r) scanned = mode == 32 ? 1 : 3; pthread_mutex_unlock(&mx); return r; }
R WI_GetAutoIDListCount(short *count) { *count = (short)scanned; return OK; }
R WI_GetAutoIDListItemInfo(short index, unsigned char *b) { if (index < 0 || index >= scanned) return E_INDEX; item(b, &ctrls[index]); return OK; }
R WI_AutoIDGetSecondaryModulesForModuleID(short moduleId, unsigned char *b, short *len) {
    int n = 0;
    for (int i = 0; i < NCTRL; i++) if (ctrls[i].parent == moduleId) { if (n >= *len) return E_BUFSIZE; item(b + 3176 * n++, &ctrls[i]); }
    *len = (short)n; return OK;
}
R WI_AutoIDGetAddressesForModuleID(short moduleId, short proto, short *addr, short *len) {
    int n = 0; (void)proto;
    for (int i = 0; i < NCTRL; i++) if (ctrls[i].id == moduleId || ctrls[i].parent == moduleId) { if (n >= *len) return E_BUFSIZE; addr[n++] = (short)ctrls[i].ecu; }
    if (!n) return E_NOTFOUND;
    *len = (short)n; return OK;
}
R WI_AutoIDGetEcuName(short proto, int ecu, int shortName, wc *name, long long len) {
    for (int i = 0; i < NCTRL; i++) if (ctrls[i].proto == proto && ctrls[i].ecu == ecu) { wput(name, (int)len, shortName ? ctrls[i].shrt : ctrls[i].lng); return OK; }
    wput(name, (int)len, ""); return E_NOTFOUND;
}
R WI_AutoIDGetVehicleVinInfo(wc *vin, short len, int *valid) { wput(vin, len + 1, VIN); *valid = scanned > 0; return scanned ? OK : E_NOTFOUND; }

/* ---------- registration ---------- */
static R reg(int *h, int moduleId) {
    pthread_mutex_lock(&mx);
    Module *m = initialized ? addModule(moduleId, 0) : NULL;
    R r = !initialized ? E_UNINIT : m ? OK : E_MEMORY; if (m) *h = m->handle;
    pthread_mutex_unlock(&mx);
    return r;
}
R WI_RegisterModuleEx(int *h, int moduleId, const wc *lang, const wc *bin, const wc *rp) { (void)lang; (void)bin; (void)rp; return reg(h, moduleId); }
R WI_RegisterWithModuleInfo(int *h, int index, const wc *lang, const wc *rp, const unsigned char *info) { (void)lang; (void)rp; (void)info; return reg(h, index); }
R WI_UnregisterModule(int h) { pthread_mutex_lock(&mx); Module *m = mod(h); if (m) m->used = 0; pthread_mutex_unlock(&mx); return m ? OK : E_HANDLE; }
R WI_UnregisterModules(void) { pthread_mutex_lock(&mx); memset(mods, 0, sizeof mods); pthread_mutex_unlock(&mx); return OK; }
R WI_ChangeUnit(int h, int unit) { pthread_mutex_lock(&mx); Module *m = mod(h); if (m) m->unit = unit; pthread_mutex_unlock(&mx); return m ? (unit < 0 || unit > 3 ? E_PARAM : OK) : E_HANDLE; }
R WI_GetVehicleCount(int h, short *n) { *n = 1; return mod(h) ? OK : E_HANDLE; }
R WI_GetApplicationDesc(int h, wc *d, short len, int type) {
    Module *m = mod(h); if (!m) return E_HANDLE;
    for (int i = 0; i < NCTRL; i++) if (ctrls[i].id == m->moduleId) { wput(d, len, type == 2 ? ctrls[i].shrt : ctrls[i].app); return OK; }
    wput(d, len, "Recorded Application"); return OK;
}

/* ---------- categories and datapoints ---------- */
R WI_GetCategoryCount(int h, short v, short *n) { (void)v; *n = NCAT; return mod(h) ? OK : E_HANDLE; }
R WI_GetCategoryType(int h, short v, short c, short *type) { (void)v; if (!mod(h)) return E_HANDLE; if (c < 0 || c >= NCAT) return E_INDEX; *type = cats[c].type; return OK; }
R WI_GetCategoryVisibility(int h, short v, short c, int *vis) { (void)v; if (!mod(h)) return E_HANDLE; if (c < 0 || c >= NCAT) return E_INDEX; *vis = cats[c].type != 4; return OK; }
R WI_GetCategoryBinInfo(int h, short v, short c, int type, wc *d, short len, unsigned char *name, short nlen) {
    (void)v; (void)type; if (!mod(h)) return E_HANDLE; if (c < 0 || c >= NCAT) return E_INDEX;
    wput(d, len, cats[c].name); aput(name, nlen, cats[c].sym); return OK;
}
R WI_GetCategoryBinInfoByID(int h, short v, short id, short *type, int dtype, wc *d, short len, unsigned char *name, short nlen) {
    for (int c = 0; c < NCAT; c++) if (cats[c].id == id) { *type = cats[c].type; return WI_GetCategoryBinInfo(h, v, (short)c, dtype, d, len, name, nlen); }
    return E_NOTFOUND;
}
R WI_CategorySelectionNotify(int h, const wc *sym) {
    char s[64]; wget(s, sizeof s, sym);
    for (int c = 0; c < NCAT; c++) if (!strcmp(cats[c].sym, s)) { pthread_mutex_lock(&mx); Module *m = mod(h); if (m) strcpy(m->selected, s); pthread_mutex_unlock(&mx); return m ? OK : E_HANDLE; }
    return E_NOTFOUND;
}
static int inCat(const Dp *d, int c) { return d->cat == c || (c == 3 && d->ff); }
R WI_GetCategoryDatapointCount(int h, short v, short c, short *n) {
    (void)v; if (!mod(h)) return E_HANDLE; if (c < 0 || c >= NCAT) return E_INDEX;
    short k = 0; for (int i = 0; i < NDP; i++) k += inCat(&dps[i], c); *n = k; return OK;
}
R WI_GetCategoryDPIDsByIndex(int h, short v, short c, unsigned *ids, short *n) {
    (void)v; if (!mod(h)) return E_HANDLE; if (c < 0 || c >= NCAT) return E_INDEX;
    short k = 0; for (int i = 0; i < NDP; i++) if (inCat(&dps[i], c)) { if (k >= *n) return E_BUFSIZE; ids[k++] = dps[i].id; }
    *n = k; return OK;
}
R WI_GetCategoryDPs(int h, short v, int id, unsigned *ids, short *n, short *index) {
    (void)v; if (!mod(h)) return E_HANDLE;
    for (int c = 0; c < NCAT; c++) if (cats[c].id == id) {
        short k = 0; for (int i = 0; i < NDP; i++) k += inCat(&dps[i], c);
        *index = (short)c; if (k > *n) { *n = k; return E_MEMORY; }
        *n = k; return WI_GetCategoryDPIDsByIndex(h, v, (short)c, ids, n);
    }
    return E_NOTFOUND;
}
R WI_GetDPStatus(int h, unsigned id, int *vis, int *en) { if (!mod(h)) return E_HANDLE; const Dp *d = dp(id); if (!d) return E_NOTFOUND; *vis = 1; *en = d->id != 202; return OK; }
R WI_GetDPContainerCategoriesID(int h, unsigned id, int *out, short *n) {
    if (!mod(h)) return E_HANDLE; const Dp *d = dp(id); if (!d) return E_NOTFOUND;
    short k = d->ff ? 2 : 1; if (k > *n) { *n = k; return E_BUFSIZE; }
    out[0] = cats[d->cat].id; if (d->ff) out[1] = cats[3].id; *n = k; return OK;
}
R WI_GetVdsIdsFromUdiList(int h, const int *udis, unsigned n, unsigned *ids, unsigned *count) {
    if (!mod(h)) return E_HANDLE; if (*count < n) return E_BUFSIZE;
    for (unsigned i = 0; i < n; i++) { ids[i] = 0; for (int k = 0; k < NDP; k++) if (dps[k].udi && dps[k].udi == udis[i]) ids[i] = dps[k].id; }
    *count = n; return OK;
}
R WI_GetDatapointBinInfo(int h, unsigned id, int type, wc *d, short len, unsigned char *name, short nlen) {
    if (!mod(h)) return E_HANDLE; const Dp *p = dp(id); if (!p) return E_NOTFOUND;
    wput(d, len, type == 0 ? p->sym : type == 1 ? p->lng : p->alt); aput(name, nlen, p->sym); return OK;
}
R WI_GetDatapointAttribute(int h, unsigned id, int when, int attr, int rtype, wc *out, int len, int *rlen) {
    (void)when;
    pthread_mutex_lock(&mx);
    Module *m = mod(h); const Dp *p = dp(id); char v[4][64], buf[128] = ""; R r = OK;
    if (!m) r = E_HANDLE; else if (!p) r = E_NOTFOUND;
    else {
        values(m, id, v);
        const char *unit = m->unit == 0 ? p->mu : p->eu;
        switch (attr) {
        case 1: snprintf(buf, sizeof buf, "%s", unit); break;
        case 2: snprintf(buf, sizeof buf, "%s", p->eu); break;
        case 3: snprintf(buf, sizeof buf, "%s", p->mu); break;
        case 4: snprintf(buf, sizeof buf, "%s", p->eu); break;
        case 9: snprintf(buf, sizeof buf, "%s", rtype == 3 || m->unit == 3 ? v[0] : m->unit == 0 ? v[2] : v[1]); break;
        case 19: snprintf(buf, sizeof buf, "%d", p->ro); break;
        case 23: case 27: case 28: snprintf(buf, sizeof buf, "%d", attr == 28 && !p->ro ? 1 : 0); break;
        case 24: snprintf(buf, sizeof buf, "%s", v[1]); break;
        case 25: snprintf(buf, sizeof buf, "%s", v[2]); break;
        case 26: snprintf(buf, sizeof buf, "%s", v[3]); break;
        case 29: snprintf(buf, sizeof buf, "https://service.invalid/dp/%u", id); break;
        case 30: snprintf(buf, sizeof buf, "%s", p->sym); break;
        case 33: snprintf(buf, sizeof buf, "%d", p->udi); break;
        case 34: snprintf(buf, sizeof buf, "%s", p->emin); break;
        case 35: snprintf(buf, sizeof buf, "%s", p->emax); break;
        case 36: snprintf(buf, sizeof buf, "%s", p->mmin); break;
        case 37: snprintf(buf, sizeof buf, "%s", p->mmax); break;
        default: r = E_NOTFOUND;
        }
    }
    pthread_mutex_unlock(&mx);
    if (!r) { wput(out, len, buf); *rlen = (int)strlen(buf); }
    return r;
}
R WI_GetPIDForVDSID(int h, unsigned id, unsigned *pid) { if (!mod(h)) return E_HANDLE; const Dp *p = dp(id); if (!p) return E_NOTFOUND; *pid = (unsigned)p->udi; return OK; }
R WI_GetDPEnumGroupCount(int h, unsigned id, short *n) { if (!mod(h)) return E_HANDLE; const Dp *p = dp(id); if (!p) return E_NOTFOUND; *n = (short)p->isEnum; return OK; }
R WI_GetDPEnumGroupItemCount(int h, unsigned id, short g, short *n) { const Dp *p = dp(id); if (!mod(h)) return E_HANDLE; if (!p || !p->isEnum || g) return E_INDEX; *n = 2; return OK; }
R WI_GetDPEnumGroupItemInfo(int h, unsigned id, short g, short i, int *itemId, int *resId, int *value, unsigned char *fmt) {
    const Dp *p = dp(id); if (!mod(h)) return E_HANDLE; if (!p || !p->isEnum || g || i < 0 || i > 1) return E_INDEX;
    *itemId = i; *resId = 500 + i; *value = i; aput(fmt, 256, "%d"); return OK;
}
R WI_LoadResourceString(int h, int res, int type, wc *d, short len) { (void)type; if (!mod(h)) return E_HANDLE; if (res != 500 && res != 501) return E_NOTFOUND; wput(d, len, res == 500 ? "Off" : "On"); return OK; }
R WI_SubscribeForDPNotifications(int h, const unsigned *ids, short n, int type, int oneShot, int current) {
    (void)type; (void)oneShot;
    pthread_mutex_lock(&mx); Module *m = mod(h); R r = m ? OK : E_HANDLE;
    for (int i = 0; m && i < n; i++) {
        if (!dp(ids[i])) { r = E_NOTFOUND; continue; }
        int k = 0; while (k < m->nsubs && m->subs[k] != ids[i]) k++;
        if (k == m->nsubs && k < MAXSUB) { m->subs[m->nsubs] = ids[i]; m->last[m->nsubs++][0] = 0; }
    }
    if (m && current) m->sendCurrent = 1;
    pthread_mutex_unlock(&mx); return r;
}
R WI_ClearDPNotifyEx(int h, const unsigned *ids, short n) {
    pthread_mutex_lock(&mx); Module *m = mod(h);
    for (int i = 0; m && i < n; i++) for (int k = 0; k < m->nsubs; k++) if (m->subs[k] == ids[i]) { m->subs[k] = m->subs[m->nsubs - 1]; strcpy(m->last[k], m->last[m->nsubs - 1]); m->nsubs--; break; }
    pthread_mutex_unlock(&mx); return m ? OK : E_HANDLE;
}

/* ---------- fault codes ---------- */
R WI_GetComponentCount(int h, short v, short *n) { (void)v; *n = 1; return mod(h) ? OK : E_HANDLE; }
R WI_GetFaultGroupCount(int h, short v, short c, short *n) { (void)v; (void)c; *n = 2; return mod(h) ? OK : E_HANDLE; }
R WI_GetFaultGroupBinInfo(int h, short v, short c, short g, int type, unsigned *id, wc *d, short len, unsigned char *name, short nlen) {
    (void)v; (void)c; (void)type; if (!mod(h)) return E_HANDLE; if (g < 0 || g > 1) return E_INDEX;
    *id = groups[g]; wput(d, len, g ? "Events" : "Fault Codes"); aput(name, nlen, g ? "EVENTS" : "FAULTS"); return OK;
}
R WI_SetFaultNotify(int h, unsigned group, int type, int oneShot, int *cookie) {
    (void)type; (void)oneShot; int g = groupIndex(group);
    pthread_mutex_lock(&mx); Module *m = mod(h); R r = !m ? E_HANDLE : g < 0 ? E_NOTFOUND : OK;
    if (!r) { if (!m->faultCookie[g]) m->faultCookie[g] = nextCookie++; *cookie = m->faultCookie[g]; }
    pthread_mutex_unlock(&mx); return r;
}
R WI_ClearFaultNotify(int cookie) {
    pthread_mutex_lock(&mx); R r = E_PARAM;
    for (int i = 0; i < MAXMOD; i++) for (int g = 0; g < 2; g++) if (mods[i].used && cookie && mods[i].faultCookie[g] == cookie) { mods[i].faultCookie[g] = 0; r = OK; }
    pthread_mutex_unlock(&mx); return r;
}
R WI_GetReceivedFaultCodeCount(int h, short *n) { Module *m = mod(h); if (!m) return E_HANDLE; *n = (short)m->received; return OK; }
R WI_GetIndexValuesForFaultGroupByID(int h, unsigned group, short *v, short *c, short *g) { if (!mod(h)) return E_HANDLE; int i = groupIndex(group); if (i < 0) return E_NOTFOUND; *v = 0; *c = 0; *g = (short)i; return OK; }
static int faultAt(short g, short f) { int k = 0; for (int i = 0; i < NFAULT; i++) if (g >= 0 && g < 2 && faults[i].group == groups[g] && k++ == f) return i; return -1; }
R WI_GetFaultCodeIndexByBinaryNumber(int h, short v, short c, short g, long long bin, short *f) {
    (void)v; (void)c; if (!mod(h)) return E_HANDLE;
    for (short k = 0; k < NFAULT; k++) { int i = faultAt(g, k); if (i >= 0 && faults[i].bin == bin) { *f = k; return OK; } }
    return E_NOTFOUND;
}
R WI_GetFaultCodeBinExtendedInfo(int h, short v, short c, short g, short f, int type, wc *d, short len, unsigned char *name, int nlen, long long *bin, int *rl, int *wl, unsigned char *url, short ulen) {
    (void)v; (void)c; if (!mod(h)) return E_HANDLE; int i = faultAt(g, f); if (i < 0) return E_INDEX;
    wput(d, len, type == 2 ? faults[i].alt : faults[i].desc); aput(name, nlen, faults[i].sym); *bin = faults[i].bin; *rl = 0; *wl = 1; aput(url, ulen, ""); return OK;
}
R WI_GetFaultCodeAttributeCount(int h, short v, short c, short g, short f, short *n) { (void)v; (void)c; if (!mod(h)) return E_HANDLE; if (faultAt(g, f) < 0) return E_INDEX; *n = NATTR; return OK; }
R WI_GetFaultCodeAttributeBinInfo(int h, short v, short c, short g, short f, short a, int type, wc *d, short len, unsigned char *name, short nlen) {
    (void)v; (void)c; (void)type; if (!mod(h)) return E_HANDLE; if (faultAt(g, f) < 0 || a < 0 || a >= NATTR) return E_INDEX;
    wput(d, len, attrLabels[a]); aput(name, nlen, attrNames[a]); return OK;
}
R WI_GetFaultCodeAttributeIDByIndex(int h, int group, long long bin, short a, short *id) { if (!mod(h)) return E_HANDLE; if (faultIndex(group, bin) < 0 || a < 0 || a >= NATTR) return E_INDEX; *id = (short)(a + 1); return OK; }
R WI_GetScaledAttributeByID(int h, int group, long long bin, int type, int id, wc *out, int key) {
    (void)type; (void)key;
    pthread_mutex_lock(&mx); Module *m = mod(h); int i = faultIndex(group, bin); char b[128] = ""; R r = !m ? E_HANDLE : i < 0 || id < 1 || id > NATTR ? E_NOTFOUND : OK;
    if (!r) switch (id) {
        case 1: case 3: snprintf(b, sizeof b, "%s", faults[i].spn); break;
        case 2: snprintf(b, sizeof b, "SPN"); break;
        case 4: snprintf(b, sizeof b, "%s", faults[i].fmi); break;
        case 5: snprintf(b, sizeof b, "%s", faults[i].fmiDesc); break;
        case 6: snprintf(b, sizeof b, "%s", faults[i].flash); break;
        case 7: snprintf(b, sizeof b, "%d", m->occ[i]); break;
        case 8: snprintf(b, sizeof b, "%d", m->active[i]); break;
        case 9: snprintf(b, sizeof b, "%s", m->active[i] ? "Active" : "Inactive"); break;
    }
    pthread_mutex_unlock(&mx);
    if (!r) wput(out, 128, b);
    return r;
}
R WI_GetFaultCodeTips(int h, int group, long long bin, wc *out, short *size) {
    if (!mod(h)) return E_HANDLE; int i = faultIndex(group, bin); if (i < 0) return E_NOTFOUND;
    short need = (short)(strlen(faults[i].tips) + 1);
    if (*size < need) { *size = need; return E_BUFSIZE; }
    wput(out, *size, faults[i].tips); return OK;
}
R WI_GetFaultRelatedVDSIDs(int h, long long bin, short max, unsigned *ids, short *n) {
    if (!mod(h)) return E_HANDLE;
    for (int i = 0; i < NFAULT; i++) if (faults[i].bin == bin) { short k = 0; for (int j = 0; j < 2 && faults[i].related[j]; j++) { if (k >= max) return E_BUFSIZE; ids[k++] = faults[i].related[j]; } *n = k; return OK; }
    return E_NOTFOUND;
}
R WI_ClearControllerFaultCode(int h, unsigned group, long long bin, int key) {
    pthread_mutex_lock(&mx); Module *m = mod(h); int i = faultIndex(group, bin); R r = !m ? E_HANDLE : i < 0 || faults[i].key != key ? E_NOTFOUND : OK;
    if (!r) m->active[i] = 0;
    pthread_mutex_unlock(&mx); return r;
}
R WI_ClearControllerFaultCodes(int h, const wc *component, int all) {
    (void)component; (void)all;
    pthread_mutex_lock(&mx); Module *m = mod(h); for (int i = 0; m && i < NFAULT; i++) m->active[i] = 0; pthread_mutex_unlock(&mx);
    return m ? OK : E_HANDLE;
}

/* ---------- vehicle-app commands and their prompts ---------- */
static int answer(Module *m, int seconds) {
    /* waits for WI_SendUIMsgResp or an abort; the lock is held by the caller */
    struct timespec t; clock_gettime(CLOCK_REALTIME, &t); t.tv_sec += seconds;
    while (!m->responded && !m->abort) if (pthread_cond_timedwait(&cv, &mx, &t)) break;
    return m->responded;
}
R WI_SendUIMsgResp(int h, short sel, const wc *data) {
    pthread_mutex_lock(&mx); Module *m = mod(h);
    if (m) { m->sel = sel; wget(m->resp, sizeof m->resp, data); m->responded = 1; pthread_cond_broadcast(&cv); }
    pthread_mutex_unlock(&mx); return m ? OK : E_HANDLE;
}
R WI_SetAbort(int h, int abort) { pthread_mutex_lock(&mx); Module *m = mod(h); if (m) { m->abort = abort; pthread_cond_broadcast(&cv); } pthread_mutex_unlock(&mx); return m ? OK : E_HANDLE; }

typedef struct { int h, cmd, result; char in[256], out[1024]; R r; } Job;
static void prompt(Job *j, Module *m, int kind, const char *title, const char *msg, const char *a, const char *b, const char *c) {
    wc w[5][256]; wput(w[0], 256, title); wput(w[1], 256, msg); wput(w[2], 256, a); wput(w[3], 256, b); wput(w[4], 256, c);
    m->responded = 0;
    pthread_mutex_unlock(&mx);
    if (kind == 0 && cb.general) cb.general(j->h, w[0], w[1], 2, w[2], 0);
    if (kind == 1 && cb.input) cb.input(j->h, w[0], w[1], 1, w[2], w[3], w[4], 0);
    pthread_mutex_lock(&mx);
}
static void gauge(Job *j, const char *title, int value) {
    wc t[64], u[8]; wput(t, 64, title); wput(u, 8, "%");
    if (cb.gauge) cb.gauge(j->h, t, t, 100, 0, value, u, 0);
}
static void *runJob(void *arg) {
    Job *j = arg; wc w[256];
    pthread_mutex_lock(&mx);
    Module *m = mod(j->h); if (!m) { j->r = E_HANDLE; pthread_mutex_unlock(&mx); return NULL; }
    m->abort = 0; j->r = OK;
    switch (j->cmd) {
    case 1001: /* StartCalibration */
        prompt(j, m, 0, "Calibration", "Turn the key on with the engine off. Continue?", "Yes\xA7No", "", "");
        if (!answer(m, 30)) j->r = E_CANCEL; else j->result = m->sel == 0;
        break;
    case 1037: case 1003: { /* ProgramCalibrations */
        char cur[16]; snprintf(cur, sizeof cur, "%d", m->idle);
        prompt(j, m, 1, "Low Idle Speed", "Enter the new low idle speed (rpm).", "1000", "600", cur);
        if (!answer(m, 30)) { j->r = E_CANCEL; break; }
        int v = atoi(m->resp); j->result = v >= 600 && v <= 1000; if (j->result) m->idle = v; else j->r = E_PARAM;
        break; }
    case 1002: j->result = 1; break; /* EndCalibration */
    case 3003: { /* RunProcedureByVdsid: DPF regeneration (201) or a test */
        unsigned id = (unsigned)atoi(j->in); const Dp *p = dp(id);
        if (!p || p->cat != 1) { j->r = E_NOTFOUND; break; }
        pthread_mutex_unlock(&mx);
        int ok = 1;
        if (id == 201 && cb.generic) { wput(w, 256, "Park the vehicle and start a DPF regeneration?"); int res = 0; cb.generic(w, 1, 2, &res); ok = res == 1; }
        int steps = id == 201 ? 10 : 50, done = 0;
        for (int s = 0; ok && s <= steps; s++) {
            pthread_mutex_lock(&mx); int ab = m->abort; pthread_mutex_unlock(&mx);
            if (ab) { ok = 0; break; }
            gauge(j, p->lng, s * 100 / steps); usleep(50000); done = s == steps;
        }
        pthread_mutex_lock(&mx);
        j->result = ok && done; if (!j->result) j->r = E_CANCEL;
        break; }
    case 1038: { /* GenerateVehicleHealthReport */
        char name[64] = ""; int res = 0, active = 0;
        pthread_mutex_unlock(&mx);
        if (cb.genericInput) { wput(w, 256, "Technician name"); cb.genericInput(w, 1, 1, &res, name, (int)sizeof name - 1, 0); }
        pthread_mutex_lock(&mx);
        for (int i = 0; i < NFAULT; i++) active += m->active[i];
        snprintf(j->out, sizeof j->out, "VIN=%s;Controllers=%d;ActiveFaults=%d;Technician=%s", VIN, scanned, active, res == 1 ? name : "");
        j->result = res == 1; if (!j->result) j->r = E_CANCEL;
        break; }
    case 1039: j->result = 1; break; /* CanResetTripData */
    case 1040: tripBase = tick * 0.01; j->result = 1; break; /* ResetTripData */
    case 3004: j->result = 15; break; /* GetFaultClearingCapabilities */
    case 1004: j->result = 1; break; /* CanClearAllFaults */
    case 1005: j->result = 0; break; /* DoesAppNeedGuiSupport */
    case 1006: snprintf(j->out, sizeof j->out, "%u", groups[1]); j->result = 1; break; /* GetEventGroups */
    case 1007: snprintf(j->out, sizeof j->out, "%u", groups[0]); j->result = 1; break; /* GetExtendedInfoGroups */
    case 1008: j->result = 1; break; /* RegistrationIsComplete: the app's queries run */
    case 1012: { /* GetConnectionInfo: "ecuId;protocol" */
        int ecu = 0; for (int i = 0; i < NCTRL; i++) if (ctrls[i].id == m->moduleId) ecu = ctrls[i].ecu;
        snprintf(j->out, sizeof j->out, "%d;J1939", ecu); j->result = 1; break; }
    case 1017: { /* GetUndefinedFaultData: "1,idType,id,description,status" */
        snprintf(j->out, sizeof j->out, "1,SPN,%d,Undefined fault,Active", (int)(unsigned char)j->in[0]); j->result = 1; break; }
    case 3000: snprintf(j->out, sizeof j->out, "%s", VIN); j->result = 1; break; /* GetVin */
    default: j->r = E_NOTFOUND;
    }
    pthread_mutex_unlock(&mx);
    return NULL;
}
R WI_RunVehicleAppCommand(int h, short cmd, wc *io, short *ioSize, unsigned char *raw, short *rawSize, int *result) {
    Job j; memset(&j, 0, sizeof j); j.h = h; j.cmd = cmd;
    if (io && *ioSize > 0) wget(j.in, sizeof j.in, io);
    if (cmd == 1017 && raw && *rawSize > 0) j.in[0] = (char)raw[0];
    pthread_t t; pthread_create(&t, NULL, runJob, &j); pthread_join(t, NULL);
    if (io && *ioSize > 0 && j.out[0]) wput(io, *ioSize, j.out);
    *result = j.result;
    return j.r;
}

/* ---------- recording ---------- */
R WI_RecordStartSession(short trigger, int length, int *session) {
    pthread_mutex_lock(&mx); R r = rec.session ? 55 : OK;
    if (!r) { rec.session = nextCookie++; rec.trigger = trigger; rec.length = length; rec.nbm = 0; rec.nsamples = 0; *session = rec.session; }
    pthread_mutex_unlock(&mx); return r;
}
R WI_RecordStart(int session, int when, int fromTrigger) {
    (void)when; (void)fromTrigger;
    pthread_mutex_lock(&mx); R r = session == rec.session && session ? OK : E_PARAM;
    if (!r) { rec.recording = 1; rec.startTick = tick; for (int i = 0; i < MAXMOD; i++) if (mods[i].used) mods[i].sendCurrent = 1; }
    pthread_mutex_unlock(&mx); return r;
}
R WI_RecordBookMark(int session, short type) {
    pthread_mutex_lock(&mx); R r = session == rec.session && rec.recording && rec.nbm < 32 ? OK : E_PARAM;
    if (!r) { rec.bmType[rec.nbm] = type; rec.bmMs[rec.nbm++] = (tick - rec.startTick) * 50; }
    pthread_mutex_unlock(&mx); return r;
}
R WI_RecordStop(int session) {
    pthread_mutex_lock(&mx); R r = session == rec.session && session ? OK : E_PARAM;
    if (!r) { rec.recording = 0; rec.length = (tick - rec.startTick) * 50; }
    pthread_mutex_unlock(&mx); return r;
}
R WI_RecordEndSession(int session, const wc *folder) {
    char path[600]; wget(path, 512, folder); strcat(path, "/recording.xvr");
    pthread_mutex_lock(&mx);
    R r = session == rec.session && session ? OK : E_PARAM;
    FILE *f = r ? NULL : fopen(path, "w");
    if (!r && !f) r = 46;
    if (f) {
        int seen[8] = {0}, n = 0;
        fprintf(f, "XVR1 %d\n", rec.length);
        for (int i = 0; i < rec.nsamples; i++) { int k = 0; while (k < n && seen[k] != rec.samples[i].mod) k++; if (k == n && n < 8) { seen[n++] = rec.samples[i].mod; fprintf(f, "M %d\n", rec.samples[i].mod); } }
        for (int i = 0; i < rec.nbm; i++) fprintf(f, "B %d %d\n", rec.bmType[i], rec.bmMs[i]);
        for (int i = 0; i < rec.nsamples; i++) { Sample *s = &rec.samples[i]; fprintf(f, "D %d %u %d %s|%s|%s|%s\n", s->mod, s->vdsid, s->ms, s->val[0], s->val[1], s->val[2], s->val[3]); }
        fclose(f);
    }
    RecordCb done = cb.record;
    if (!r) rec.session = 0;
    pthread_mutex_unlock(&mx);
    if (!r && done) done(session);
    return r;
}

/* ---------- playback ---------- */
R WI_PlaybackStartSession(const wc *pkg, const wc *lang, int *total, int *session) {
    (void)lang; char path[600]; wget(path, 512, pkg);
    char file[620]; snprintf(file, sizeof file, "%s/recording.xvr", path);
    FILE *f = fopen(file, "r");
    if (!f) f = fopen(path, "r");
    if (!f) return E_NOTFOUND;
    pthread_mutex_lock(&mx);
    if (!pb.samples) pb.samples = calloc(MAXSAMPLE, sizeof(Sample));
    pb.nmods = pb.nbm = pb.nsamples = pb.pos = pb.playing = 0;
    char line[512]; R r = fgets(line, sizeof line, f) && sscanf(line, "XVR1 %d", &pb.total) == 1 ? OK : 22;
    while (!r && fgets(line, sizeof line, f)) {
        int a, b; unsigned id; char v[4][64];
        if (sscanf(line, "M %d", &a) == 1 && pb.nmods < 8) { Module *m = addModule(a, 1); pb.modIds[pb.nmods] = a; pb.handles[pb.nmods] = m ? m->handle : 0; pb.nids[pb.nmods++] = 0; }
        else if (sscanf(line, "B %d %d", &a, &b) == 2 && pb.nbm < 32) { pb.bmType[pb.nbm] = a; pb.bmMs[pb.nbm++] = b; }
        else if (sscanf(line, "D %d %u %d %63[^|]|%63[^|]|%63[^|]|%63[^\n]", &a, &id, &b, v[0], v[1], v[2], v[3]) == 7 && pb.nsamples < MAXSAMPLE) {
            Sample *s = &pb.samples[pb.nsamples++]; s->mod = a; s->vdsid = id; s->ms = b; memcpy(s->val, v, sizeof v);
            for (int k = 0; k < pb.nmods; k++) if (pb.modIds[k] == a) { int x = 0; while (x < pb.nids[k] && pb.ids[k][x] != (int)id) x++; if (x == pb.nids[k] && x < NDP) pb.ids[k][pb.nids[k]++] = (int)id; }
        }
    }
    fclose(f);
    if (!r) { pb.session = nextCookie++; *session = pb.session; *total = pb.total; }
    pthread_mutex_unlock(&mx); return r;
}
typedef struct { int moduleId, handle; short count; int *ids; } PlaybackModuleInfo;
R WI_PlaybackGetModuleCount(int s, short *n) { if (s != pb.session || !s) return E_PARAM; *n = (short)pb.nmods; return OK; }
R WI_PlaybackGetModuleInfo(int s, short i, PlaybackModuleInfo *info) {
    if (s != pb.session || !s) return E_PARAM; if (i < 0 || i >= pb.nmods) return E_INDEX;
    info->moduleId = pb.modIds[i]; info->handle = pb.handles[i]; info->count = (short)pb.nids[i]; info->ids = pb.ids[i]; return OK;
}
#define PBCALL(name, body) R name(int s) { pthread_mutex_lock(&mx); R r = s == pb.session && s ? OK : E_PARAM; if (!r) { body; } pthread_mutex_unlock(&mx); return r; }
PBCALL(WI_PlaybackPlay, pb.playing = 1; if (pb.pos >= pb.total) pb.pos = 0)
PBCALL(WI_PlaybackPause, pb.playing = 0)
PBCALL(WI_PlaybackStop, pb.playing = 0; pb.pos = 0)
PBCALL(WI_PlaybackEndSession, pb.playing = 0; pb.session = 0; for (int k = 0; k < pb.nmods; k++) { Module *m = mod(pb.handles[k]); if (m) m->used = 0; })
R WI_PlaybackStep(int s, int t) { pthread_mutex_lock(&mx); R r = s == pb.session && s ? (t < 0 || t > pb.total ? E_PARAM : OK) : E_PARAM; if (!r) { pb.pos = t; pb.moved = 1; } pthread_mutex_unlock(&mx); return r; }
R WI_PlaybackGetBookMarkCount(int s, short *n) { if (s != pb.session || !s) return E_PARAM; *n = (short)pb.nbm; return OK; }
R WI_PlaybackGetBookMarkInfo(int s, short i, short *type, int *ms) { if (s != pb.session || !s) return E_PARAM; if (i < 0 || i >= pb.nbm) return E_INDEX; *type = (short)pb.bmType[i]; *ms = pb.bmMs[i]; return OK; }

/* ---------- the engine's log ---------- */
R WI_StartSingleFileLogging(const wc *file, int maxSize, int opts) {
    (void)maxSize; pthread_mutex_lock(&mx);
    if (logFile) fclose(logFile);
    wget(logName, sizeof logName, file); logFile = fopen(logName, opts & 1 ? "w" : "a");
    R r = logFile ? OK : 46; if (r) logName[0] = 0;
    pthread_mutex_unlock(&mx); return r;
}
R WI_StopSingleFileLogging(void) { pthread_mutex_lock(&mx); R r = logFile ? OK : E_UNINIT; if (logFile) fclose(logFile); logFile = NULL; logName[0] = 0; pthread_mutex_unlock(&mx); return r; }
R WI_GetCurrentFileName(wc *name, int *len) {
    pthread_mutex_lock(&mx); R r = !logFile ? E_UNINIT : (int)strlen(logName) >= *len ? E_BUFSIZE : OK;
    if (r == E_BUFSIZE) *len = (int)strlen(logName) + 1; else if (!r) { wput(name, *len, logName); *len = (int)strlen(logName); }
    pthread_mutex_unlock(&mx); return r;
}
R WI_SetLoggedAuthors(const int *authors, int n) { pthread_mutex_lock(&mx); nLogAuthors = n < 16 ? n : 16; memcpy(logAuthors, authors, nLogAuthors * sizeof(int)); pthread_mutex_unlock(&mx); return OK; }
R WI_GetLoggedAuthors(int *authors, int *n) { pthread_mutex_lock(&mx); if (authors) memcpy(authors, logAuthors, nLogAuthors * sizeof(int)); *n = nLogAuthors; pthread_mutex_unlock(&mx); return OK; }
R WI_WriteMsgToLog(int thread, int severity, int opts, int author, const wc *msg) {
    char m[1024]; wget(m, sizeof m, msg);
    pthread_mutex_lock(&mx);
    int allowed = nLogAuthors == 0; for (int i = 0; i < nLogAuthors; i++) allowed |= logAuthors[i] == author;
    if (logFile && allowed) {
        if (opts & 2) fprintf(logFile, "%ld ", (long)time(NULL));
        fprintf(logFile, "[%d] %d/%d: %s\n", severity, author, thread, m);
        fflush(logFile);
    }
    pthread_mutex_unlock(&mx); return OK;
}
