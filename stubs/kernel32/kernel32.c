/*
 * Sustituto de kernel32.dll (stand-in de un dispositivo: el reloj del equipo).
 * No cambia el reloj: informa por la salida de error de qué llamada se hizo y de la fecha y
 * hora que se pidió poner, y devuelve éxito. Como en Windows sin el privilegio de cambiar la
 * hora, falla (devuelve 0) si el proceso no tiene CAP_SYS_TIME.
 * Mono lo carga por el dllmap de SincroHoraSQL.exe.config.
 */
#include <stdio.h>
#include <unistd.h>
#include <sys/syscall.h>
#include <linux/capability.h>

typedef struct
{
    unsigned short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

static int Informar(const char *llamada, const SYSTEMTIME *t)
{
    struct __user_cap_header_struct cabecera = { _LINUX_CAPABILITY_VERSION_3, 0 };
    struct __user_cap_data_struct capacidades[_LINUX_CAPABILITY_U32S_3];

    if (syscall(SYS_capget, &cabecera, capacidades) != 0 ||
        (capacidades[CAP_TO_INDEX(CAP_SYS_TIME)].effective & CAP_TO_MASK(CAP_SYS_TIME)) == 0)
    {
        return 0;
    }
    fprintf(stderr, "%s: %u/%u/%u %u:%u:%u\n", llamada, t->wDay, t->wMonth, t->wYear, t->wHour, t->wMinute, t->wSecond);
    return 1;
}

int SetLocalTime(const SYSTEMTIME *t)
{
    return Informar("SetLocalTime", t);
}

int SetSystemTime(const SYSTEMTIME *t)
{
    return Informar("SetSystemTime", t);
}
