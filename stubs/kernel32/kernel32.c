/*
 * Sustituto de kernel32.dll (stand-in de un dispositivo: el reloj del equipo).
 * No cambia el reloj: informa por la salida de error de qué llamada se hizo y de la fecha y
 * hora que se pidió poner, y devuelve éxito. Mono lo carga por el dllmap de SincroHoraSQL.exe.config.
 */
#include <stdio.h>

typedef struct
{
    unsigned short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

static int Informar(const char *llamada, const SYSTEMTIME *t)
{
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
