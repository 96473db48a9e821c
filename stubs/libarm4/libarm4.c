/*
 * Stand-in for the ARM 4.0 agent library libarm4 (no registry serves an ARM agent).
 *
 * It exports the arm_* functions of the ARM 4.0 C binding that the .NET library calls
 * (IBM.arm40.native.Arm40NativeMethods), with the binding's signatures and layouts, and does an
 * agent's bookkeeping for real: it keeps the registered applications, transactions and metrics,
 * the started application and transaction instances, hands out IDs and handles, measures response
 * times and builds correlators. It sends nothing anywhere: it writes one line for every call it
 * receives to the file that the environment variable ARM4_STUB_LOG names, else to standard error.
 * Strings are read as UTF-8, as .NET marshals them on this platform; the charset an application
 * registers is kept and logged.
 */
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

/* ---- types of the ARM 4.0 C binding ---- */
typedef struct { union { uint8_t uint8[16]; uint32_t uint32[4]; uint64_t uint64[2]; } _; } arm_id_t;
typedef struct { uint8_t opaque[512]; } arm_correlator_t;
typedef struct { int32_t format; } arm_subbuffer_t;
typedef struct { int32_t count; arm_subbuffer_t **subbuffer_array; } arm_buffer4_t;
typedef struct { const char *name; const char *value; } arm_property_t;
typedef struct { uint8_t slot; arm_id_t id; } arm_metric_binding_t;
typedef struct {
    uint8_t slot; uint8_t format; int16_t usage; int32_t valid;
    union { int32_t counter32; int64_t counter64; struct { int32_t value; int32_t divisor; } divr32; const char *string32; } metric_u;
} arm_metric_t;

typedef struct { int32_t format; const char *name; int32_t id_valid; arm_id_t id; } arm_subbuffer_user_t;
typedef struct { int32_t format; int64_t opaque_time; } arm_subbuffer_arrival_time_t;
typedef struct { int32_t format; int32_t count; const arm_metric_t *metric_value_array; } arm_subbuffer_metric_values_t;
typedef struct { int32_t format; int16_t address_format; int16_t address_length; const uint8_t *address; int32_t id_valid; arm_id_t id; } arm_subbuffer_system_address_t;
typedef struct { int32_t format; const char *diag_detail; } arm_subbuffer_diag_detail_t;
typedef struct { int32_t format; int32_t identity_property_count; const arm_property_t *identity_property_array; int32_t context_name_count; const char **context_name_array; } arm_subbuffer_app_identity_t;
typedef struct { int32_t format; int32_t context_value_count; const char **context_value_array; } arm_subbuffer_app_context_t;
typedef struct { int32_t format; int32_t identity_property_count; const arm_property_t *identity_property_array; int32_t context_name_count; const char **context_name_array; const char *uri; } arm_subbuffer_tran_identity_t;
typedef struct { int32_t format; int32_t context_value_count; const char **context_value_array; const char *uri; } arm_subbuffer_tran_context_t;
typedef struct { int32_t format; int32_t count; const arm_metric_binding_t *metric_binding_array; } arm_subbuffer_metric_bindings_t;
typedef struct { int32_t format; int32_t charset; int32_t flags; } arm_subbuffer_charset_t;

enum {
    SB_USER = 3, SB_ARRIVAL_TIME = 4, SB_METRIC_VALUES = 5, SB_SYSTEM_ADDRESS = 6, SB_DIAG_DETAIL = 7,
    SB_APP_IDENTITY = 102, SB_APP_CONTEXT = 103, SB_TRAN_IDENTITY = 104, SB_TRAN_CONTEXT = 105,
    SB_METRIC_BINDINGS = 106, SB_CHARSET = 107
};

/* this agent's own error codes */
#define ERR_INVALID_ARGUMENT (-1)
#define ERR_UNKNOWN_ID (-2)
#define ERR_UNKNOWN_HANDLE (-3)
#define ERR_NOT_RUNNING (-4)

#define FLAG_TRACE_REQUEST 0x1
#define CORRELATOR_LENGTH 112
#define METRIC_SLOTS 7

/* ---- what the agent keeps ---- */
typedef struct app_def { struct app_def *next; arm_id_t id; char *name; int32_t charset; int destroyed; } app_def;
typedef struct metric_def { struct metric_def *next; arm_id_t app_id; arm_id_t id; char *name; } metric_def;
typedef struct tran_def {
    struct tran_def *next; arm_id_t app_id; arm_id_t id; char *name; char *identity; char *uri;
    int bound[METRIC_SLOTS]; arm_id_t binding[METRIC_SLOTS];
} tran_def;
typedef struct app_inst { struct app_inst *next; int64_t handle; app_def *def; char *group; char *instance; int stopped; } app_inst;
typedef struct tran_inst { struct tran_inst *next; int64_t handle; app_inst *app; tran_def *def; int64_t start_ns; int running; } tran_inst;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static app_def *app_defs;
static metric_def *metric_defs;
static tran_def *tran_defs;
static app_inst *app_insts;
static tran_inst *tran_insts;
static int64_t last_handle;
static uint32_t last_id;

/* ---- one log line ---- */
typedef struct { char *text; size_t length, size; } line_t;

static void add(line_t *line, const char *format, ...)
{
    va_list args;
    for (;;) {
        va_start(args, format);
        int n = vsnprintf(line->text + line->length, line->size - line->length, format, args);
        va_end(args);
        if (n < 0) return;
        if (line->length + n < line->size) { line->length += n; return; }
        line->size = 2 * (line->length + n + 1);
        line->text = realloc(line->text, line->size);
    }
}

static void add_string(line_t *line, const char *key, const char *value)
{
    if (value) add(line, " %s=\"%s\"", key, value); else add(line, " %s=null", key);
}

static void add_hex(line_t *line, const char *key, const uint8_t *bytes, int length)
{
    add(line, " %s=", key);
    for (int i = 0; i < length; i++) add(line, "%02X", bytes[i]);
}

static void add_strings(line_t *line, const char *key, const char **values, int count)
{
    add(line, " %s={", key);
    for (int i = 0; values && i < count; i++) add(line, i ? ",\"%s\"" : "\"%s\"", values[i] ? values[i] : "");
    add(line, "}");
}

static void add_properties(line_t *line, const arm_property_t *properties, int count)
{
    add(line, " identity={");
    for (int i = 0; properties && i < count; i++)
        add(line, "%s\"%s\"=\"%s\"", i ? "," : "", properties[i].name ? properties[i].name : "", properties[i].value ? properties[i].value : "");
    add(line, "}");
}

static void write_line(line_t *line)
{
    const char *path = getenv("ARM4_STUB_LOG");
    FILE *out = path && *path ? fopen(path, "a") : NULL;
    fprintf(out ? out : stderr, "%s\n", line->text ? line->text : "");
    if (out) fclose(out); else fflush(stderr);
    free(line->text);
}

/* ---- helpers ---- */
static char *copy(const char *text) { return text ? strdup(text) : NULL; }

static int same_id(const arm_id_t *a, const arm_id_t *b) { return memcmp(a, b, sizeof(arm_id_t)) == 0; }

static int same_name(const char *a, const char *b) { return a && b && strcmp(a, b) == 0; }

static arm_id_t make_id(char kind)
{
    arm_id_t id;
    uint32_t n = ++last_id;
    memset(&id, 0, sizeof id);
    memcpy(id._.uint8, "ARM", 3);
    id._.uint8[3] = (uint8_t)kind;
    for (int i = 0; i < 4; i++) id._.uint8[15 - i] = (uint8_t)(n >> (8 * i));
    return id;
}

static int64_t now_ns(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (int64_t)ts.tv_sec * 1000000000LL + ts.tv_nsec;
}

static void *subbuffer(const arm_buffer4_t *buffer, int32_t format)
{
    for (int i = 0; buffer && buffer->subbuffer_array && i < buffer->count; i++)
        if (buffer->subbuffer_array[i] && buffer->subbuffer_array[i]->format == format)
            return buffer->subbuffer_array[i];
    return NULL;
}

static app_def *find_app_def(const arm_id_t *id)
{
    for (app_def *d = app_defs; id && d; d = d->next)
        if (!d->destroyed && same_id(&d->id, id)) return d;
    return NULL;
}

static tran_def *find_tran_def(const arm_id_t *app_id, const arm_id_t *id)
{
    for (tran_def *d = tran_defs; id && d; d = d->next)
        if (same_id(&d->id, id) && (!app_id || same_id(&d->app_id, app_id))) return d;
    return NULL;
}

static metric_def *find_metric_def(const arm_id_t *app_id, const arm_id_t *id)
{
    for (metric_def *d = metric_defs; d; d = d->next)
        if (same_id(&d->id, id) && same_id(&d->app_id, app_id)) return d;
    return NULL;
}

static app_inst *find_app_inst(int64_t handle)
{
    for (app_inst *a = app_insts; a; a = a->next)
        if (a->handle == handle && !a->stopped && !a->def->destroyed) return a;
    return NULL;
}

static tran_inst *find_tran_inst(int64_t handle)
{
    for (tran_inst *t = tran_insts; t; t = t->next)
        if (t->handle == handle) return t;
    return NULL;
}

static uint32_t read_be32(const uint8_t *bytes) { return (uint32_t)bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]; }

static void write_be32(uint8_t *bytes, uint32_t value) { for (int i = 0; i < 4; i++) bytes[i] = (uint8_t)(value >> (24 - 8 * i)); }

/* a parent correlator counts only when its length says it holds one */
static const arm_correlator_t *valid_parent(const arm_correlator_t *parent)
{
    return parent && (parent->opaque[0] << 8 | parent->opaque[1]) >= CORRELATOR_LENGTH ? parent : NULL;
}

/* length, format, trace flags, version, origin and current transaction ids, as the library reads them */
static void build_correlator(arm_correlator_t *current, uint32_t tran_id, const arm_correlator_t *parent, int32_t flags)
{
    memset(current->opaque, 0, sizeof current->opaque);
    current->opaque[0] = CORRELATOR_LENGTH >> 8;
    current->opaque[1] = CORRELATOR_LENGTH & 0xFF;
    current->opaque[2] = 1;
    current->opaque[3] = (parent ? parent->opaque[3] : 0) | (flags & FLAG_TRACE_REQUEST ? 0x40 : 0);
    current->opaque[4] = 1;
    write_be32(current->opaque + 44, parent ? read_be32(parent->opaque + 44) : tran_id);
    write_be32(current->opaque + 64, tran_id);
}

static void add_correlators(line_t *line, const arm_correlator_t *parent, const arm_correlator_t *current)
{
    if (parent) add(line, " parent=%u", read_be32(parent->opaque + 64)); else add(line, " parent=none");
    if (current) add(line, " current=%u origin=%u", read_be32(current->opaque + 64), read_be32(current->opaque + 44));
}

static void add_tran_context(line_t *line, const arm_buffer4_t *buffer)
{
    arm_subbuffer_tran_context_t *context = subbuffer(buffer, SB_TRAN_CONTEXT);
    arm_subbuffer_user_t *user = subbuffer(buffer, SB_USER);
    if (context) {
        add_strings(line, "context", context->context_value_array, context->context_value_count);
        add_string(line, "uri", context->uri);
    }
    if (user) {
        add_string(line, "user", user->name);
        if (user->id_valid) add_hex(line, "user_id", user->id._.uint8, 16);
    }
}

static void add_diag_detail(line_t *line, const arm_buffer4_t *buffer)
{
    arm_subbuffer_diag_detail_t *diag = subbuffer(buffer, SB_DIAG_DETAIL);
    if (diag) add_string(line, "diag", diag->diag_detail);
}

/* metric values by slot, named by the transaction definition's bindings */
static void add_metrics(line_t *line, const arm_buffer4_t *buffer, const tran_def *def)
{
    arm_subbuffer_metric_values_t *values = subbuffer(buffer, SB_METRIC_VALUES);
    if (!values) return;
    add(line, " metrics={");
    int first = 1;
    for (int i = 0; values->metric_value_array && i < values->count; i++) {
        const arm_metric_t *m = &values->metric_value_array[i];
        if (!m->valid) continue;
        metric_def *md = def && m->slot < METRIC_SLOTS && def->bound[m->slot] ? find_metric_def(&def->app_id, &def->binding[m->slot]) : NULL;
        add(line, "%s%d:%s=", first ? "" : ",", m->slot, md ? md->name : "?");
        first = 0;
        switch (m->format) {
        case 2: case 5: case 8: add(line, "%lld", (long long)m->metric_u.counter64); break;
        case 3: case 6: add(line, "%g", m->metric_u.divr32.divisor ? (double)m->metric_u.divr32.value / m->metric_u.divr32.divisor : 0.0); break;
        case 10: add(line, "\"%s\"", m->metric_u.string32 ? m->metric_u.string32 : ""); break;
        default: add(line, "%d", m->metric_u.counter32); break;
        }
    }
    add(line, "}");
}

/* ---- the ARM 4.0 calls ---- */
int32_t arm_register_application(const char *app_name, const arm_id_t *input_app_id, int32_t flags,
                                 const arm_buffer4_t *buffer4, arm_id_t *output_app_id)
{
    line_t line = {0};
    int32_t rc = 0;
    pthread_mutex_lock(&lock);
    arm_subbuffer_app_identity_t *identity = subbuffer(buffer4, SB_APP_IDENTITY);
    arm_subbuffer_charset_t *charset = subbuffer(buffer4, SB_CHARSET);
    app_def *def = NULL;
    for (app_def *d = app_defs; d && !def; d = d->next)
        if (!d->destroyed && (input_app_id ? same_id(&d->id, input_app_id) : same_name(d->name, app_name))) def = d;
    if (!app_name || !output_app_id) rc = ERR_INVALID_ARGUMENT;
    else if (!def) {
        def = calloc(1, sizeof *def);
        def->id = input_app_id ? *input_app_id : make_id('A');
        def->name = copy(app_name);
        def->next = app_defs;
        app_defs = def;
    }
    if (rc == 0) {
        def->charset = charset ? charset->charset : 0;
        *output_app_id = def->id;
    }
    add(&line, "arm_register_application rc=%d", rc);
    add_string(&line, "name", app_name);
    if (def) add_hex(&line, "id", def->id._.uint8, 16);
    add(&line, " charset=%d", charset ? charset->charset : 0);
    if (identity) {
        add_properties(&line, identity->identity_property_array, identity->identity_property_count);
        add_strings(&line, "context_names", identity->context_name_array, identity->context_name_count);
    }
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_destroy_application(const arm_id_t *app_id, int32_t flags, const arm_buffer4_t *buffer4)
{
    line_t line = {0};
    pthread_mutex_lock(&lock);
    app_def *def = find_app_def(app_id);
    int32_t rc = def ? 0 : ERR_UNKNOWN_ID;
    if (def) def->destroyed = 1;
    add(&line, "arm_destroy_application rc=%d", rc);
    if (app_id) add_hex(&line, "id", app_id->_.uint8, 16);
    if (def) add_string(&line, "name", def->name);
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_register_transaction(const arm_id_t *app_id, const char *tran_name, const arm_id_t *input_tran_id, int32_t flags,
                                 const arm_buffer4_t *buffer4, arm_id_t *output_tran_id)
{
    line_t line = {0}, identity_text = {0};
    int32_t rc = 0;
    pthread_mutex_lock(&lock);
    app_def *app = find_app_def(app_id);
    arm_subbuffer_tran_identity_t *identity = subbuffer(buffer4, SB_TRAN_IDENTITY);
    arm_subbuffer_metric_bindings_t *bindings = subbuffer(buffer4, SB_METRIC_BINDINGS);
    tran_def *def = NULL;
    if (!tran_name || !output_tran_id) rc = ERR_INVALID_ARGUMENT;
    else if (!app) rc = ERR_UNKNOWN_ID;
    else {
        for (tran_def *d = tran_defs; d && !def; d = d->next)
            if (same_id(&d->app_id, app_id) && (input_tran_id ? same_id(&d->id, input_tran_id) : same_name(d->name, tran_name))) def = d;
        if (!def) {
            def = calloc(1, sizeof *def);
            def->app_id = *app_id;
            def->id = input_tran_id ? *input_tran_id : make_id('T');
            def->name = copy(tran_name);
            def->next = tran_defs;
            tran_defs = def;
        }
        if (identity) {
            add_properties(&identity_text, identity->identity_property_array, identity->identity_property_count);
            add_strings(&identity_text, "context_names", identity->context_name_array, identity->context_name_count);
        }
        free(def->identity);
        free(def->uri);
        def->identity = identity_text.text;
        def->uri = identity ? copy(identity->uri) : NULL;
        memset(def->bound, 0, sizeof def->bound);
        for (int i = 0; bindings && bindings->metric_binding_array && i < bindings->count; i++) {
            const arm_metric_binding_t *b = &bindings->metric_binding_array[i];
            if (b->slot < METRIC_SLOTS) { def->bound[b->slot] = 1; def->binding[b->slot] = b->id; }
        }
        *output_tran_id = def->id;
    }
    add(&line, "arm_register_transaction rc=%d", rc);
    if (app_id) add_hex(&line, "app", app_id->_.uint8, 16);
    add_string(&line, "name", tran_name);
    if (def) {
        add_hex(&line, "id", def->id._.uint8, 16);
        if (def->identity) add(&line, "%s", def->identity);
        if (identity) add_string(&line, "uri", def->uri);
        if (bindings) {
            add(&line, " bindings={");
            for (int i = 0, first = 1; i < METRIC_SLOTS; i++) {
                if (!def->bound[i]) continue;
                metric_def *md = find_metric_def(&def->app_id, &def->binding[i]);
                add(&line, "%s%d:%s=", first ? "" : ",", i, md ? md->name : "?");
                for (int k = 0; k < 16; k++) add(&line, "%02X", def->binding[i]._.uint8[k]);
                first = 0;
            }
            add(&line, "}");
        }
    } else if (identity_text.text) free(identity_text.text);
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_register_metric(const arm_id_t *app_id, const char *metric_name, uint8_t metric_format, int16_t metric_usage,
                            const char *metric_unit, const arm_id_t *input_metric_id, int32_t flags,
                            const arm_buffer4_t *buffer4, arm_id_t *output_metric_id)
{
    line_t line = {0};
    int32_t rc = 0;
    pthread_mutex_lock(&lock);
    metric_def *def = NULL;
    if (!metric_name || !output_metric_id) rc = ERR_INVALID_ARGUMENT;
    else if (!find_app_def(app_id)) rc = ERR_UNKNOWN_ID;
    else {
        for (metric_def *d = metric_defs; d && !def; d = d->next)
            if (same_id(&d->app_id, app_id) && (input_metric_id ? same_id(&d->id, input_metric_id) : same_name(d->name, metric_name))) def = d;
        if (!def) {
            def = calloc(1, sizeof *def);
            def->app_id = *app_id;
            def->id = input_metric_id ? *input_metric_id : make_id('M');
            def->name = copy(metric_name);
            def->next = metric_defs;
            metric_defs = def;
        }
        *output_metric_id = def->id;
    }
    add(&line, "arm_register_metric rc=%d", rc);
    if (app_id) add_hex(&line, "app", app_id->_.uint8, 16);
    add_string(&line, "name", metric_name);
    if (def) add_hex(&line, "id", def->id._.uint8, 16);
    add(&line, " format=%d usage=%d", metric_format, metric_usage);
    add_string(&line, "unit", metric_unit);
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_start_application(const arm_id_t *app_id, const char *app_group, const char *app_instance, int32_t flags,
                              const arm_buffer4_t *buffer4, int64_t *app_handle)
{
    line_t line = {0};
    int32_t rc = 0;
    pthread_mutex_lock(&lock);
    app_def *def = find_app_def(app_id);
    arm_subbuffer_app_context_t *context = subbuffer(buffer4, SB_APP_CONTEXT);
    arm_subbuffer_system_address_t *address = subbuffer(buffer4, SB_SYSTEM_ADDRESS);
    app_inst *inst = NULL;
    if (!app_handle) rc = ERR_INVALID_ARGUMENT;
    else if (!def) rc = ERR_UNKNOWN_ID;
    else {
        inst = calloc(1, sizeof *inst);
        inst->handle = ++last_handle;
        inst->def = def;
        inst->group = copy(app_group);
        inst->instance = copy(app_instance);
        inst->next = app_insts;
        app_insts = inst;
        *app_handle = inst->handle;
    }
    add(&line, "arm_start_application rc=%d", rc);
    if (app_id) add_hex(&line, "app", app_id->_.uint8, 16);
    if (def) add_string(&line, "name", def->name);
    add_string(&line, "group", app_group);
    add_string(&line, "instance", app_instance);
    if (inst) add(&line, " handle=%lld", (long long)inst->handle);
    if (context) add_strings(&line, "context", context->context_value_array, context->context_value_count);
    if (address) {
        add(&line, " system_address_format=%d", address->address_format);
        add_hex(&line, "system_address", address->address, address->address ? address->address_length : 0);
        if (address->id_valid) add_hex(&line, "system_id", address->id._.uint8, 16);
    }
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_stop_application(int64_t app_handle, int32_t flags, const arm_buffer4_t *buffer4)
{
    line_t line = {0};
    pthread_mutex_lock(&lock);
    app_inst *inst = find_app_inst(app_handle);
    int32_t rc = inst ? 0 : ERR_UNKNOWN_HANDLE;
    if (inst) inst->stopped = 1;
    add(&line, "arm_stop_application rc=%d handle=%lld", rc, (long long)app_handle);
    if (inst) {
        add_string(&line, "name", inst->def->name);
        add_string(&line, "instance", inst->instance);
    }
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_start_transaction(int64_t app_handle, const arm_id_t *tran_id, const arm_correlator_t *parent_correlator,
                              int32_t flags, const arm_buffer4_t *buffer4, int64_t *tran_handle,
                              arm_correlator_t *current_correlator)
{
    line_t line = {0};
    int32_t rc = 0;
    pthread_mutex_lock(&lock);
    app_inst *app = find_app_inst(app_handle);
    tran_def *def = app ? find_tran_def(&app->def->id, tran_id) : NULL;
    const arm_correlator_t *parent = valid_parent(parent_correlator);
    arm_subbuffer_arrival_time_t *arrival = subbuffer(buffer4, SB_ARRIVAL_TIME);
    tran_inst *inst = NULL;
    if (!tran_handle) rc = ERR_INVALID_ARGUMENT;
    else if (!app) rc = ERR_UNKNOWN_HANDLE;
    else if (!def) rc = ERR_UNKNOWN_ID;
    else {
        inst = calloc(1, sizeof *inst);
        inst->handle = ++last_handle;
        inst->app = app;
        inst->def = def;
        inst->start_ns = arrival ? arrival->opaque_time : now_ns();
        inst->running = 1;
        inst->next = tran_insts;
        tran_insts = inst;
        *tran_handle = inst->handle;
        if (current_correlator) build_correlator(current_correlator, (uint32_t)inst->handle, parent, flags);
    }
    add(&line, "arm_start_transaction rc=%d app_handle=%lld", rc, (long long)app_handle);
    if (def) add_string(&line, "tran", def->name);
    if (tran_id) add_hex(&line, "id", tran_id->_.uint8, 16);
    if (inst) {
        add(&line, " handle=%lld flags=%d", (long long)inst->handle, flags);
        add_correlators(&line, parent, current_correlator);
    }
    add_tran_context(&line, buffer4);
    if (arrival) add(&line, " arrival=%lld", (long long)arrival->opaque_time);
    add_metrics(&line, buffer4, def);
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

/* stop, update and discard: a known transaction instance that is running */
static tran_inst *running_transaction(int64_t tran_handle, int32_t *rc)
{
    tran_inst *inst = find_tran_inst(tran_handle);
    *rc = !inst ? ERR_UNKNOWN_HANDLE : !inst->running ? ERR_NOT_RUNNING : 0;
    return inst;
}

int32_t arm_stop_transaction(int64_t tran_handle, int32_t tran_status, int32_t flags, const arm_buffer4_t *buffer4)
{
    line_t line = {0};
    int32_t rc;
    pthread_mutex_lock(&lock);
    tran_inst *inst = running_transaction(tran_handle, &rc);
    add(&line, "arm_stop_transaction rc=%d handle=%lld", rc, (long long)tran_handle);
    if (inst) add_string(&line, "tran", inst->def->name);
    add(&line, " status=%d", tran_status);
    if (rc == 0) {
        inst->running = 0;
        add(&line, " response_ns=%lld", (long long)(now_ns() - inst->start_ns));
    }
    add_diag_detail(&line, buffer4);
    add_metrics(&line, buffer4, inst ? inst->def : NULL);
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_update_transaction(int64_t tran_handle, int32_t flags, const arm_buffer4_t *buffer4)
{
    line_t line = {0};
    int32_t rc;
    pthread_mutex_lock(&lock);
    tran_inst *inst = running_transaction(tran_handle, &rc);
    add(&line, "arm_update_transaction rc=%d handle=%lld", rc, (long long)tran_handle);
    if (inst) add_string(&line, "tran", inst->def->name);
    add_metrics(&line, buffer4, inst ? inst->def : NULL);
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_discard_transaction(int64_t tran_handle, int32_t flags, const arm_buffer4_t *buffer4)
{
    line_t line = {0};
    int32_t rc;
    pthread_mutex_lock(&lock);
    tran_inst *inst = running_transaction(tran_handle, &rc);
    if (rc == 0) inst->running = 0;
    add(&line, "arm_discard_transaction rc=%d handle=%lld", rc, (long long)tran_handle);
    if (inst) add_string(&line, "tran", inst->def->name);
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_report_transaction(int64_t app_handle, const arm_id_t *tran_id, int32_t tran_status, int64_t response_time,
                               int64_t stop_time, const arm_correlator_t *parent_correlator,
                               const arm_correlator_t *current_correlator, int32_t flags, const arm_buffer4_t *buffer4)
{
    line_t line = {0};
    pthread_mutex_lock(&lock);
    app_inst *app = find_app_inst(app_handle);
    tran_def *def = app ? find_tran_def(&app->def->id, tran_id) : NULL;
    int32_t rc = !app ? ERR_UNKNOWN_HANDLE : !def ? ERR_UNKNOWN_ID : 0;
    add(&line, "arm_report_transaction rc=%d app_handle=%lld", rc, (long long)app_handle);
    if (def) add_string(&line, "tran", def->name);
    if (tran_id) add_hex(&line, "id", tran_id->_.uint8, 16);
    add(&line, " status=%d response_ns=%lld stop_ms=%lld flags=%d", tran_status, (long long)response_time, (long long)stop_time, flags);
    add_correlators(&line, valid_parent(parent_correlator), valid_parent(current_correlator));
    add_tran_context(&line, buffer4);
    add_diag_detail(&line, buffer4);
    add_metrics(&line, buffer4, def);
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_generate_correlator(int64_t app_handle, const arm_id_t *tran_id, const arm_correlator_t *parent_correlator,
                                int32_t flags, const arm_buffer4_t *buffer4, arm_correlator_t *current_correlator)
{
    line_t line = {0};
    pthread_mutex_lock(&lock);
    app_inst *app = find_app_inst(app_handle);
    tran_def *def = app ? find_tran_def(&app->def->id, tran_id) : NULL;
    const arm_correlator_t *parent = valid_parent(parent_correlator);
    int32_t rc = !current_correlator ? ERR_INVALID_ARGUMENT : !app ? ERR_UNKNOWN_HANDLE : !def ? ERR_UNKNOWN_ID : 0;
    if (rc == 0) build_correlator(current_correlator, (uint32_t)++last_handle, parent, flags);
    add(&line, "arm_generate_correlator rc=%d app_handle=%lld", rc, (long long)app_handle);
    if (def) add_string(&line, "tran", def->name);
    add(&line, " flags=%d", flags);
    add_correlators(&line, parent, rc == 0 ? current_correlator : NULL);
    add_tran_context(&line, buffer4);
    pthread_mutex_unlock(&lock);
    write_line(&line);
    return rc;
}

int32_t arm_get_arrival_time(int64_t *opaque_time)
{
    line_t line = {0};
    int32_t rc = opaque_time ? 0 : ERR_INVALID_ARGUMENT;
    if (opaque_time) *opaque_time = now_ns();
    add(&line, "arm_get_arrival_time rc=%d time=%lld", rc, opaque_time ? (long long)*opaque_time : 0LL);
    write_line(&line);
    return rc;
}
