/*
 * SUSTITUTO del motor nativo de RemoteApp (remoteapp_ffi).
 *
 * El motor de verdad es un motor de escritorio remoto entero (captura, vídeo, red,
 * emparejamiento y servidor de cuentas) y no está en este repositorio. Este sustituto exporta,
 * con la ABI de C y las firmas de src/Interop/Native*.cs, sólo las funciones ra_* a las que
 * llama el código, para que la app arranque y las pruebas corran:
 *   - El estado local es de verdad y se guarda en core-state.txt, en la carpeta que recibe
 *     ra_core_new (NULL: ~/.remoteapp): identidad, contraseñas, opciones, servidores y perfil.
 *   - ra_host_start abre de verdad un socket TCP a la escucha en el puerto pedido (0: el que
 *     elija el sistema) y devuelve el puerto obtenido, pero no sirve ningún protocolo: un visor
 *     que conecta no recibe nada. Por lo demás no tiene red: el registro en el servidor de
 *     emparejamiento y las conexiones como visor fallan con un mensaje que lo dice, y la
 *     presencia de los equipos es desconocida (-1).
 *   - La cuenta es un servicio de inicio de sesión sustituto: acepta el inicio de sesión,
 *     guarda el libreto subido como copia del servidor (account-book.json) y el plan es
 *     siempre el gratuito, sin nada que levante sus límites.
 *   - Un perfil de despliegue (ra_profile_apply) es un fichero de líneas clave=valor:
 *     server=host[:puerto], name=Nombre, locked=true|false.
 *   - No hay fuente de actualizaciones salvo que la variable REMOTEAPP_UPDATE_URL nombre una,
 *     y ra_update_verify rechaza siempre la firma.
 * Nunca llama a C#: no hay eventos que dar.
 */
#ifdef _WIN32
#define _CRT_RAND_S   /* rand_s, before stdlib.h */
#endif
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include <time.h>
#include <errno.h>

#ifdef _WIN32
#include <winsock2.h>
#include <ws2tcpip.h>
#include <windows.h>
#include <direct.h>
#define RA_API __declspec(dllexport)
#define MKDIR(p) _mkdir(p)
typedef SOCKET socket_t;
#define BAD_SOCKET INVALID_SOCKET
#define close_socket closesocket
#define SOCKET_ERROR_TEXT(buf) (snprintf(buf, sizeof buf, "error de Winsock %d", WSAGetLastError()), buf)
#else
#include <unistd.h>
#include <sys/stat.h>
#include <sys/utsname.h>
#include <sys/socket.h>
#include <netinet/in.h>
#define RA_API __attribute__((visibility("default")))
#define MKDIR(p) mkdir(p, 0700)
typedef int socket_t;
#define BAD_SOCKET (-1)
#define close_socket close
#define SOCKET_ERROR_TEXT(buf) ((void)buf, strerror(errno))
#endif

#define NO_NETWORK "El sustituto del motor no tiene red"
#define FACTORY_SETTINGS_PASSWORD "1234"

typedef struct { void *ctx; void *on_event; } RaDelegate;

typedef struct {
    char *dir;
    char *public_key, *fingerprint, *session_password, *unattended_password, *settings_password;
    char *server, *extra_servers, *profile_server, *profile_name;
    bool allow_passwordless, direct_enabled, adapt_shortcuts, profile_locked;
    bool listening, first_sync_after_login;
    uint32_t quality;
    uint16_t port;
    socket_t listener;   /* valid only while listening */
} Core;

static char last_error[512];
static char *log_path;

/* ---- helpers ---------------------------------------------------------------------------- */

/* The first n chars of s, as a string of its own. */
static char *copy_n(const char *s, size_t n)
{
    char *d = malloc(n + 1);
    memcpy(d, s, n);
    d[n] = 0;
    return d;
}

static char *copy_string(const char *s) { return s ? copy_n(s, strlen(s)) : NULL; }

static void replace(char **field, const char *value)
{
    free(*field);
    *field = copy_string(value);
}

static void set_error(const char *message)
{
    snprintf(last_error, sizeof last_error, "%s", message);
}

static void log_line(const char *text)
{
    FILE *f = log_path ? fopen(log_path, "a") : NULL;
    if (!f) return;
    fprintf(f, "%ld remoteapp_ffi (sustituto): %s\n", (long)time(NULL), text);
    fclose(f);
}

static void random_bytes(unsigned char *out, size_t n)
{
#ifdef _WIN32
    for (size_t i = 0; i < n; i++) { unsigned int v; rand_s(&v); out[i] = (unsigned char)v; }
#else
    FILE *f = fopen("/dev/urandom", "rb");
    if (!f || fread(out, 1, n, f) != n) abort();
    fclose(f);
#endif
}

static char *new_password(void)
{
    static const char alphabet[] = "abcdefghjkmnpqrstuvwxyz23456789";
    unsigned char raw[8];
    random_bytes(raw, sizeof raw);
    char *p = malloc(sizeof raw + 1);
    for (size_t i = 0; i < sizeof raw; i++) p[i] = alphabet[raw[i] % (sizeof alphabet - 1)];
    p[sizeof raw] = 0;
    return p;
}

static uint64_t fnv1a(const char *s)
{
    uint64_t h = 1469598103934665603ULL;
    for (; *s; s++) { h ^= (unsigned char)*s; h *= 1099511628211ULL; }
    return h;
}

static char *join_path(const char *dir, const char *name)
{
    size_t n = strlen(dir) + strlen(name) + 2;
    char *p = malloc(n);
    snprintf(p, n, "%s/%s", dir, name);
    return p;
}

/* Creates the folder and any missing parents. */
static void make_dirs(const char *dir)
{
    char *path = copy_string(dir);
    for (char *c = path + 1; *c; c++) {
        if (*c != '/' && *c != '\\') continue;
        char sep = *c;
        *c = 0;
        MKDIR(path);
        *c = sep;
    }
    MKDIR(path);
    free(path);
}

static char *home_dir(void)
{
    const char *home = getenv("HOME");
#ifdef _WIN32
    if (!home || !*home) home = getenv("USERPROFILE");
#endif
    return join_path(home ? home : ".", ".remoteapp");
}

static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *text = malloc((size_t)n + 1);
    size_t got = fread(text, 1, (size_t)n, f);
    text[got] = 0;
    fclose(f);
    return text;
}

static bool write_file(const char *path, const char *text)
{
    FILE *f = fopen(path, "wb");
    if (!f) return false;
    fputs(text, f);
    return fclose(f) == 0;
}

/* A growing string, for the JSON replies and the state file. */
typedef struct { char *s; size_t len, cap; } Buf;

/* Appends the first n chars of text. */
static void put_n(Buf *b, const char *text, size_t n)
{
    if (b->len + n + 1 > b->cap) {
        b->cap = (b->len + n + 1) * 2;
        b->s = realloc(b->s, b->cap);
    }
    memcpy(b->s + b->len, text, n);
    b->len += n;
    b->s[b->len] = 0;
}

static void put(Buf *b, const char *text) { put_n(b, text, strlen(text)); }

static void put_json_string(Buf *b, const char *text)
{
    put(b, "\"");
    for (const char *c = text ? text : ""; *c; c++) {
        char esc[8] = { *c, 0 };
        if (*c == '"' || *c == '\\') snprintf(esc, sizeof esc, "\\%c", *c);
        else if ((unsigned char)*c < 0x20) snprintf(esc, sizeof esc, "\\u%04x", *c);
        put(b, esc);
    }
    put(b, "\"");
}

static void put_field(Buf *b, const char *name, const char *value, bool last)
{
    put_json_string(b, name);
    put(b, ":");
    put_json_string(b, value);
    if (!last) put(b, ",");
}

/* The value of "name":"…" in JSON this file wrote itself; NULL when absent. */
static char *json_string_field(const char *json, const char *name)
{
    char key[64];
    snprintf(key, sizeof key, "\"%s\":\"", name);
    const char *at = json ? strstr(json, key) : NULL;
    if (!at) return NULL;
    at += strlen(key);
    Buf out = { 0 };
    put(&out, "");
    for (; *at && *at != '"'; at++) {
        char c[2] = { *at, 0 };
        if (*at == '\\' && at[1]) c[0] = *++at;
        put(&out, c);
    }
    return out.s;
}

/* ---- state file: key=value lines, with \\, \n and \r escaped in the values --------------- */

static void put_state(Buf *b, const char *key, const char *value)
{
    if (!value) return;
    put(b, key);
    put(b, "=");
    for (const char *c = value; *c; c++) {
        char esc[3] = { *c, 0, 0 };
        if (*c == '\\') strcpy(esc, "\\\\");
        else if (*c == '\n') strcpy(esc, "\\n");
        else if (*c == '\r') strcpy(esc, "\\r");
        put(b, esc);
    }
    put(b, "\n");
}

static bool save(Core *core)
{
    char number[16];
    Buf b = { 0 };
    put(&b, "");
    put_state(&b, "public_key", core->public_key);
    put_state(&b, "session_password", core->session_password);
    put_state(&b, "unattended_password", core->unattended_password);
    put_state(&b, "settings_password", core->settings_password);
    put_state(&b, "server", core->server);
    put_state(&b, "extra_servers", core->extra_servers);
    put_state(&b, "profile_server", core->profile_server);
    put_state(&b, "profile_name", core->profile_name);
    put_state(&b, "profile_locked", core->profile_locked ? "1" : "0");
    put_state(&b, "allow_passwordless", core->allow_passwordless ? "1" : "0");
    put_state(&b, "direct_enabled", core->direct_enabled ? "1" : "0");
    put_state(&b, "adapt_shortcuts", core->adapt_shortcuts ? "1" : "0");
    snprintf(number, sizeof number, "%u", core->quality);
    put_state(&b, "quality", number);
    char *path = join_path(core->dir, "core-state.txt");
    bool saved = write_file(path, b.s);
    if (!saved) log_line("no se pudo guardar core-state.txt");
    free(path);
    free(b.s);
    return saved;
}

static void load_value(Core *core, const char *key, const char *value)
{
    struct { const char *key; char **field; } strings[] = {
        { "public_key", &core->public_key }, { "session_password", &core->session_password },
        { "unattended_password", &core->unattended_password }, { "settings_password", &core->settings_password },
        { "server", &core->server }, { "extra_servers", &core->extra_servers },
        { "profile_server", &core->profile_server }, { "profile_name", &core->profile_name },
    };
    struct { const char *key; bool *field; } flags[] = {
        { "profile_locked", &core->profile_locked }, { "allow_passwordless", &core->allow_passwordless },
        { "direct_enabled", &core->direct_enabled }, { "adapt_shortcuts", &core->adapt_shortcuts },
    };
    for (size_t i = 0; i < sizeof strings / sizeof *strings; i++)
        if (!strcmp(key, strings[i].key)) replace(strings[i].field, value);
    for (size_t i = 0; i < sizeof flags / sizeof *flags; i++)
        if (!strcmp(key, flags[i].key)) *flags[i].field = !strcmp(value, "1");
    if (!strcmp(key, "quality")) core->quality = (uint32_t)strtoul(value, NULL, 10);
}

static void load(Core *core)
{
    char *path = join_path(core->dir, "core-state.txt");
    char *text = read_file(path);
    free(path);
    if (!text) return;
    for (char *line = strtok(text, "\n"); line; line = strtok(NULL, "\n")) {
        char *eq = strchr(line, '=');
        if (!eq) continue;
        *eq = 0;
        char *value = eq + 1, *out = value;
        for (char *c = value; *c; c++) {
            if (*c == '\\' && c[1]) {
                c++;
                *out++ = *c == 'n' ? '\n' : *c == 'r' ? '\r' : *c;
            } else *out++ = *c;
        }
        *out = 0;
        load_value(core, line, value);
    }
    free(text);
}

/* ---- core, identity, logging ------------------------------------------------------------ */

RA_API const char *ra_last_error(void) { return last_error; }
RA_API void ra_string_free(char *s) { free(s); }
RA_API void ra_keep_process_responsive(void) {}
RA_API const char *ra_version(void) { return "0.0.0-sustituto"; }

RA_API char *ra_log_init_file(const char *filter, const char *path)
{
    (void)filter;
    free(log_path);
    if (path) log_path = copy_string(path);
    else {
        const char *env = getenv("REMOTEAPP_CONFIG_DIR");
        char *dir = env && *env ? copy_string(env) : home_dir();
        make_dirs(dir);
        log_path = join_path(dir, "remoteapp.log");
        free(dir);
    }
    FILE *f = fopen(log_path, "a");
    if (!f) {
        set_error(strerror(errno));
        free(log_path);
        log_path = NULL;
        return NULL;
    }
    fclose(f);
    log_line("registro abierto");
    return copy_string(log_path);
}

RA_API void ra_core_free(Core *core);

RA_API Core *ra_core_new(const char *config_dir)
{
    Core *core = calloc(1, sizeof *core);
    core->dir = config_dir ? copy_string(config_dir) : home_dir();
    make_dirs(core->dir);
    core->allow_passwordless = true;
    core->adapt_shortcuts = true;
    core->quality = 1;
    load(core);
    if (!core->public_key) {
        unsigned char key[32];
        char hex[65];
        random_bytes(key, sizeof key);
        for (size_t i = 0; i < sizeof key; i++) snprintf(hex + 2 * i, 3, "%02x", key[i]);
        core->public_key = copy_string(hex);
    }
    if (!core->session_password) core->session_password = new_password();
    if (!core->settings_password) core->settings_password = copy_string(FACTORY_SETTINGS_PASSWORD);
    char fp[24];
    uint64_t h = fnv1a(core->public_key);
    snprintf(fp, sizeof fp, "%04X-%04X-%04X-%04X", (unsigned)(h >> 48) & 0xFFFF,
             (unsigned)(h >> 32) & 0xFFFF, (unsigned)(h >> 16) & 0xFFFF, (unsigned)h & 0xFFFF);
    core->fingerprint = copy_string(fp);
    if (!save(core)) {
        snprintf(last_error, sizeof last_error, "No se puede usar la carpeta %s", core->dir);
        ra_core_free(core);
        return NULL;
    }
    log_line("núcleo creado");
    return core;
}

RA_API void ra_host_stop(Core *core);

RA_API void ra_core_free(Core *core)
{
    if (!core) return;
    ra_host_stop(core);
    char **fields[] = { &core->dir, &core->public_key, &core->fingerprint, &core->session_password,
                        &core->unattended_password, &core->settings_password, &core->server,
                        &core->extra_servers, &core->profile_server, &core->profile_name };
    for (size_t i = 0; i < sizeof fields / sizeof *fields; i++) free(*fields[i]);
    free(core);
}

RA_API char *ra_core_public_key(Core *core) { return copy_string(core->public_key); }
RA_API char *ra_core_fingerprint(Core *core) { return copy_string(core->fingerprint); }

RA_API char *ra_core_device_name(Core *core)
{
    (void)core;
    char name[256] = "";
#ifdef _WIN32
    DWORD n = sizeof name;
    GetComputerNameA(name, &n);
#else
    gethostname(name, sizeof name - 1);
#endif
    return copy_string(name);
}

RA_API char *ra_core_os(Core *core)
{
    (void)core;
#ifdef _WIN32
    return copy_string("Windows");
#else
    struct utsname u;
    char text[160] = "";
    if (uname(&u) == 0) snprintf(text, sizeof text, "%s %s", u.sysname, u.release);
    return copy_string(text);
#endif
}

RA_API char *ra_diagnostics_report(Core *core)
{
    char text[2048];
    snprintf(text, sizeof text,
             "RemoteApp %s (motor sustituto, sin red)\nCarpeta: %s\nHuella: %s\nServidor: %s\n"
             "Servidores extra: %s\nEscucha directa: %s (puerto %u)\nRegistro: %s\n",
             ra_version(), core->dir, core->fingerprint, core->server ? core->server : "(ninguno)",
             core->extra_servers ? core->extra_servers : "(ninguno)", core->listening ? "sí" : "no",
             core->port, log_path ? log_path : "(sin registro)");
    return copy_string(text);
}

/* ---- host ------------------------------------------------------------------------------- */

/* Listens on every local IPv4 address; nothing is ever accepted or served. */
RA_API uint16_t ra_host_start(Core *core, uint16_t port, RaDelegate del)
{
    (void)del;
    ra_host_stop(core);
    char reason[64];
#ifdef _WIN32
    WSADATA wsa;
    WSAStartup(MAKEWORD(2, 2), &wsa);
#endif
    struct sockaddr_in addr = { 0 };
    socklen_t len = sizeof addr;
    addr.sin_family = AF_INET;
    addr.sin_addr.s_addr = htonl(INADDR_ANY);
    addr.sin_port = htons(port);
    socket_t s = socket(AF_INET, SOCK_STREAM, 0);
    if (s == BAD_SOCKET || bind(s, (struct sockaddr *)&addr, sizeof addr) != 0 || listen(s, 16) != 0
        || getsockname(s, (struct sockaddr *)&addr, &len) != 0) {
        snprintf(last_error, sizeof last_error, "No se puede escuchar en el puerto %u: %s", port,
                 SOCKET_ERROR_TEXT(reason));
        if (s != BAD_SOCKET) close_socket(s);
        return 0;
    }
    core->listener = s;
    core->listening = true;
    core->port = ntohs(addr.sin_port);
    return core->port;
}

RA_API void ra_host_stop(Core *core)
{
    if (core->listening) close_socket(core->listener);
    core->listening = false;
    core->port = 0;
}

RA_API char *ra_host_session_password(Core *core) { return copy_string(core->session_password); }

RA_API char *ra_host_rotate_session_password(Core *core)
{
    free(core->session_password);
    core->session_password = new_password();
    save(core);
    return copy_string(core->session_password);
}

RA_API bool ra_host_set_unattended_password(Core *core, const char *password)
{
    replace(&core->unattended_password, password && *password ? password : NULL);
    save(core);
    return true;
}

RA_API bool ra_host_has_unattended_password(Core *core) { return core->unattended_password != NULL; }
RA_API void ra_host_resolve_approval(Core *core, uint32_t request_id, bool granted) { (void)core; (void)request_id; (void)granted; }
RA_API bool ra_host_allow_passwordless(Core *core) { return core->allow_passwordless; }
RA_API bool ra_host_set_allow_passwordless(Core *core, bool allow) { core->allow_passwordless = allow; save(core); return true; }
RA_API bool ra_host_direct_enabled(Core *core) { return core->direct_enabled; }
RA_API bool ra_host_set_direct_enabled(Core *core, bool enabled) { core->direct_enabled = enabled; save(core); return true; }

/* ---- settings password and viewer preferences -------------------------------------------- */

RA_API bool ra_settings_verify_password(Core *core, const char *password)
{
    return password && !strcmp(password, core->settings_password);
}

RA_API bool ra_settings_set_password(Core *core, const char *password)
{
    replace(&core->settings_password, password ? password : FACTORY_SETTINGS_PASSWORD);
    save(core);
    return true;
}

RA_API bool ra_settings_password_is_default(Core *core)
{
    return !strcmp(core->settings_password, FACTORY_SETTINGS_PASSWORD);
}

RA_API uint32_t ra_viewer_default_quality(Core *core) { return core->quality; }

RA_API bool ra_viewer_set_default_quality(Core *core, uint32_t preset)
{
    if (preset > 2) { set_error("Calidad no válida"); return false; }
    core->quality = preset;
    save(core);
    return true;
}

RA_API bool ra_viewer_adapt_shortcuts(Core *core) { return core->adapt_shortcuts; }
RA_API bool ra_viewer_set_adapt_shortcuts(Core *core, bool enabled) { core->adapt_shortcuts = enabled; save(core); return true; }

/* ---- rendezvous ------------------------------------------------------------------------- */

RA_API bool ra_rendezvous_set_server(Core *core, const char *address)
{
    replace(&core->server, address && *address ? address : NULL);
    save(core);
    return true;
}

RA_API char *ra_rendezvous_server(Core *core) { return copy_string(core->server); }
/* The stand-in has no embedded default server. */
RA_API char *ra_rendezvous_default_server(void) { return NULL; }

RA_API bool ra_rendezvous_start(Core *core, RaDelegate del)
{
    (void)del;
    snprintf(last_error, sizeof last_error, "%s: no puede registrarse en %s", NO_NETWORK,
             core->server ? core->server : "ningún servidor");
    return false;
}

RA_API void ra_rendezvous_retry_now(Core *core) { (void)core; }
RA_API uint32_t ra_rendezvous_device_id(Core *core) { (void)core; return 0; }
RA_API int32_t ra_rendezvous_is_online(Core *core, uint32_t id) { (void)core; (void)id; return -1; }

RA_API bool ra_rendezvous_query_presence(Core *core, const uint32_t *ids, size_t count)
{
    (void)core; (void)ids; (void)count;
    set_error(NO_NETWORK);
    return false;
}

/* host[:port], with host made of letters, digits, dots and hyphens, or an [IPv6] address. */
static bool valid_server(const char *s, size_t n)
{
    size_t host_end = n;
    if (n && s[0] == '[') {
        const char *close = memchr(s, ']', n);
        if (!close || close == s + 1) return false;
        for (const char *c = s + 1; c < close; c++) if (!isxdigit((unsigned char)*c) && *c != ':') return false;
        host_end = (size_t)(close - s) + 1;
        if (host_end < n && s[host_end] != ':') return false;
    } else {
        for (size_t i = 0; i < n; i++) if (s[i] == ':') { host_end = i; break; }
        if (host_end == 0) return false;
        for (size_t i = 0; i < host_end; i++)
            if (!isalnum((unsigned char)s[i]) && s[i] != '.' && s[i] != '-') return false;
    }
    if (host_end == n) return true;
    size_t digits = n - host_end - 1;
    if (digits == 0 || digits > 5) return false;
    unsigned long port = 0;
    for (size_t i = host_end + 1; i < n; i++) {
        if (!isdigit((unsigned char)s[i])) return false;
        port = port * 10 + (unsigned long)(s[i] - '0');
    }
    return port >= 1 && port <= 65535;
}

RA_API bool ra_rendezvous_set_extra_servers(Core *core, const char *list)
{
    Buf clean = { 0 };
    put(&clean, "");
    int number = 0;
    for (const char *line = list ? list : ""; *line;) {
        size_t n = strcspn(line, "\r\n");
        number++;
        const char *start = line, *end = line + n;
        while (start < end && isspace((unsigned char)*start)) start++;
        while (end > start && isspace((unsigned char)end[-1])) end--;
        if (end > start) {
            if (!valid_server(start, (size_t)(end - start))) {
                snprintf(last_error, sizeof last_error, "Línea %d: «%.*s» no es un servidor (host o host:puerto)",
                         number, (int)(end - start > 200 ? 200 : end - start), start);
                free(clean.s);
                return false;
            }
            if (clean.len) put(&clean, "\n");
            put_n(&clean, start, (size_t)(end - start));
        }
        line += n;
        if (*line == '\r' && line[1] == '\n') line++;
        if (*line) line++;
    }
    replace(&core->extra_servers, clean.len ? clean.s : NULL);
    free(clean.s);
    save(core);
    return true;
}

RA_API char *ra_rendezvous_extra_servers(Core *core)
{
    Buf b = { 0 };
    put(&b, "[");
    for (const char *s = core->extra_servers; s && *s;) {
        size_t n = strcspn(s, "\n");
        char *server = copy_n(s, n);
        if (b.len > 1) put(&b, ",");
        put(&b, "{");
        put_field(&b, "servidor", server, false);
        put_field(&b, "estado", "desconectado", false);
        put_field(&b, "error", NO_NETWORK, true);
        put(&b, "}");
        free(server);
        s += n;
        if (*s) s++;
    }
    put(&b, "]");
    return b.s;
}

/* ---- deployment profile ---------------------------------------------------------------- */

RA_API char *ra_profile_apply(Core *core, const char *source)
{
    char *text = source ? read_file(source) : NULL;
    char *server = NULL, *name = NULL;
    bool locked = false;
    for (char *line = text ? strtok(text, "\r\n") : NULL; line; line = strtok(NULL, "\r\n")) {
        char *eq = strchr(line, '=');
        if (!eq) continue;
        *eq = 0;
        if (!strcmp(line, "server")) replace(&server, eq + 1);
        else if (!strcmp(line, "name")) replace(&name, eq + 1);
        else if (!strcmp(line, "locked")) locked = !strcmp(eq + 1, "true");
    }
    free(text);
    Buf b = { 0 };
    if (!server || !*server) {
        set_error("El perfil no se puede leer o no fija ningún servidor");
        put(&b, "{\"applied\":false}");
    } else {
        replace(&core->server, server);
        replace(&core->profile_server, server);
        replace(&core->profile_name, name);
        core->profile_locked = locked;
        save(core);
        put(&b, "{\"applied\":true,");
        put_field(&b, "server", server, true);
        put(&b, "}");
    }
    free(server);
    free(name);
    return b.s;
}

RA_API char *ra_profile_status(Core *core)
{
    Buf b = { 0 };
    put(&b, "{");
    if (core->profile_server) {
        put_field(&b, "server", core->profile_server, false);
        if (core->profile_name) put_field(&b, "name", core->profile_name, false);
        put(&b, core->profile_locked ? "\"locked\":true" : "\"locked\":false");
    }
    put(&b, "}");
    return b.s;
}

/* ---- viewer sessions: none, since there is no network ----------------------------------- */

static void *no_session(const char *target)
{
    snprintf(last_error, sizeof last_error, "%s: no puede conectar con %s", NO_NETWORK, target);
    return NULL;
}

RA_API void *ra_session_connect(Core *core, const char *address, const char *key, const char *password,
                                uint32_t mode, RaDelegate del)
{
    (void)core; (void)key; (void)password; (void)mode; (void)del;
    return no_session(address && *address ? address : "esa dirección");
}

RA_API void *ra_session_connect_by_id(Core *core, uint32_t id, const char *password, uint32_t mode, RaDelegate del)
{
    (void)core; (void)password; (void)mode; (void)del;
    char target[32];
    snprintf(target, sizeof target, "el ID %03u %03u %03u", id / 1000000, id / 1000 % 1000, id % 1000);
    return no_session(target);
}

/* No session handle is ever given out, so these are never reached with one. */
RA_API void ra_session_free(void *s) { (void)s; }
RA_API void ra_session_pointer_move(void *s, float x, float y, uint8_t mods) { (void)s; (void)x; (void)y; (void)mods; }
RA_API void ra_session_pointer_button(void *s, float x, float y, uint8_t button, bool pressed, uint8_t mods) { (void)s; (void)x; (void)y; (void)button; (void)pressed; (void)mods; }
RA_API void ra_session_scroll(void *s, float x, float y, float dx, float dy, bool precise, uint8_t mods) { (void)s; (void)x; (void)y; (void)dx; (void)dy; (void)precise; (void)mods; }
RA_API void ra_session_key(void *s, uint16_t hid, bool pressed, uint8_t mods) { (void)s; (void)hid; (void)pressed; (void)mods; }
RA_API void ra_session_text(void *s, const char *text) { (void)s; (void)text; }
RA_API void ra_session_release_all(void *s) { (void)s; }
RA_API void ra_session_set_host_privacy(void *s, bool blank, bool block) { (void)s; (void)blank; (void)block; }
RA_API void ra_session_set_video_paused(void *s, bool paused) { (void)s; (void)paused; }
RA_API void ra_session_select_display(void *s, uint8_t stream) { (void)s; (void)stream; }
RA_API void ra_session_set_displays(void *s, const uint8_t *streams, size_t count) { (void)s; (void)streams; (void)count; }
RA_API void ra_session_set_input_target(void *s, uint8_t display) { (void)s; (void)display; }
RA_API void ra_session_set_quality(void *s, uint32_t preset) { (void)s; (void)preset; }
RA_API char *ra_session_peer_ip(void *s) { (void)s; return NULL; }
RA_API uint32_t ra_session_send_file(void *s, const char *path) { (void)s; (void)path; return 0; }
RA_API bool ra_session_drop_files(void *s, const char *paths, float x, float y) { (void)s; (void)paths; (void)x; (void)y; return false; }
RA_API void ra_session_fs_list(void *s, uint32_t id, const char *path) { (void)s; (void)id; (void)path; }
RA_API void ra_session_fs_mkdir(void *s, uint32_t id, const char *path, const char *name) { (void)s; (void)id; (void)path; (void)name; }
RA_API void ra_session_fs_delete(void *s, uint32_t id, const char *path) { (void)s; (void)id; (void)path; }
RA_API void ra_session_fs_rename(void *s, uint32_t id, const char *path, const char *name) { (void)s; (void)id; (void)path; (void)name; }
RA_API uint32_t ra_session_fs_download(void *s, const char *remote, const char *local_dir) { (void)s; (void)remote; (void)local_dir; return 0; }
RA_API uint32_t ra_session_fs_upload(void *s, const char *local, const char *remote_dir) { (void)s; (void)local; (void)remote_dir; return 0; }

/* ---- account: a stand-in sign-in service ------------------------------------------------ */

static char *account_field(Core *core, const char *name)
{
    char *path = join_path(core->dir, "account.json");
    char *json = read_file(path);
    free(path);
    char *value = json_string_field(json, name);
    free(json);
    return value;
}

static char *reply(bool ok, const char *message)
{
    Buf b = { 0 };
    put(&b, ok ? "{\"ok\":true" : "{\"ok\":false");
    if (message) { put(&b, ",\"mensaje\":"); put_json_string(&b, message); }
    put(&b, "}");
    return b.s;
}

static void write_account(Core *core, const char *email, const char *password_hash)
{
    Buf b = { 0 };
    put(&b, "{");
    put_field(&b, "email", email, false);
    put_field(&b, "password_hash", password_hash, true);
    put(&b, "}");
    char *path = join_path(core->dir, "account.json");
    write_file(path, b.s);
    free(path);
    free(b.s);
}

static void hash_text(const char *password, char out[17])
{
    snprintf(out, 17, "%016llx", (unsigned long long)fnv1a(password));
}

RA_API char *ra_account_status(Core *core)
{
    char *email = account_field(core, "email");
    Buf b = { 0 };
    put(&b, email ? "{\"logged_in\":true," : "{\"logged_in\":false,");
    put_field(&b, "email", email ? email : "", false);
    char *name = copy_string(email ? email : "");
    char *at = strchr(name, '@');
    if (at) *at = 0;
    put_field(&b, "name", name, false);
    put_field(&b, "server", "sustituto local", false);
    put(&b, "\"must_change_password\":false,\"other_server\":null}");
    free(name);
    free(email);
    return b.s;
}

RA_API char *ra_account_login(Core *core, const char *email, const char *password)
{
    if (!email || !strchr(email, '@') || !password || !*password)
        return reply(false, "Escribe un correo y una contraseña");
    char hash[17];
    hash_text(password, hash);
    write_account(core, email, hash);
    core->first_sync_after_login = true;
    return reply(true, NULL);
}

RA_API void ra_account_logout(Core *core)
{
    char *path = join_path(core->dir, "account.json");
    remove(path);
    free(path);
    core->first_sync_after_login = false;
}

RA_API char *ra_account_change_password(Core *core, const char *current, const char *new_password)
{
    char *email = account_field(core, "email");
    char *stored = account_field(core, "password_hash");
    char hash[17];
    hash_text(current ? current : "", hash);
    char *result;
    if (!email) result = reply(false, "No hay ninguna sesión iniciada");
    else if (!stored || strcmp(stored, hash)) result = reply(false, "La contraseña actual no es correcta");
    else if (!new_password || !*new_password) result = reply(false, "La contraseña nueva está vacía");
    else {
        hash_text(new_password, hash);
        write_account(core, email, hash);
        result = reply(true, NULL);
    }
    free(email);
    free(stored);
    return result;
}

/* The server's copy is the last book uploaded. Right after a login, an empty upload (a
 * machine with nothing saved) gets the server's copy back instead. */
RA_API char *ra_account_sync(Core *core, const char *entries)
{
    char *email = account_field(core, "email");
    if (!email) return reply(false, "No hay ninguna sesión iniciada");
    char *path = join_path(core->dir, "account-book.json");
    char *stored = read_file(path);
    char *owner = json_string_field(stored, "email");
    const char *server_entries = owner && !strcmp(owner, email) && stored ? strstr(stored, "\"entries\":") : NULL;
    bool empty_upload = !entries || strspn(entries, " \t\r\n[]") == strlen(entries);
    Buf b = { 0 };
    if (core->first_sync_after_login && empty_upload && server_entries) {
        put(&b, "{\"ok\":true,\"changed\":true,");
        put(&b, server_entries);   /* "entries":[…]} */
    } else {
        Buf copy = { 0 };
        put(&copy, "{");
        put_field(&copy, "email", email, false);
        put(&copy, "\"entries\":");
        put(&copy, entries && *entries ? entries : "[]");
        put(&copy, "}");
        if (!write_file(path, copy.s)) log_line("no se pudo guardar account-book.json");
        free(copy.s);
        put(&b, "{\"ok\":true,\"changed\":false}");
    }
    core->first_sync_after_login = false;
    free(owner);
    free(stored);
    free(path);
    free(email);
    return b.s;
}

RA_API char *ra_account_info(Core *core)
{
    char *email = account_field(core, "email");
    if (!email) return reply(false, "No hay ninguna sesión iniciada");
    free(email);
    return copy_string("{\"ok\":true,\"plan\":\"free\",\"plan_name\":\"Gratuito\",\"max_sessions\":1,"
               "\"sessions\":0,\"plan_until\":null}");
}

/* ---- updates ---------------------------------------------------------------------------- */

/* No update source unless REMOTEAPP_UPDATE_URL names one. */
RA_API char *ra_update_url(void)
{
    const char *url = getenv("REMOTEAPP_UPDATE_URL");
    return url && *url ? copy_string(url) : NULL;
}

/* The stand-in holds no publisher key, so no manifest passes. */
RA_API bool ra_update_verify(const uint8_t *json, size_t json_len, const uint8_t *sig, size_t sig_len)
{
    (void)json; (void)json_len; (void)sig; (void)sig_len;
    set_error("El sustituto del motor no tiene la clave de quien publica las actualizaciones");
    return false;
}
