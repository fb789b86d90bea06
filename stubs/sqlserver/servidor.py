#!/usr/bin/env python3
"""Sustituto de SQL Server para este proyecto (stand-in, no es SQL Server).

Servidor TDS 7.4 en 127.0.0.1:1433 que acepta el inicio de sesión NTLM de Integrated Security
sin comprobarlo y ejecuta, con tsql.py sobre SQLite, el T-SQL que envían las partes del
proyecto. Al arrancar crea la base de datos desde Northwind.sql si no existe.

Uso: python3 servidor.py [--base RUTA.db] [--puerto N]
"""
import argparse, os, socket, struct, threading, time
import tsql

RAIZ = os.path.dirname(os.path.dirname(os.path.dirname(os.path.abspath(__file__))))
OID_NTLM = bytes.fromhex('2b06010401823702020a')


# ---------------------------------------------------------------- tokens TDS
def b_varchar(texto):
    return bytes([len(texto)]) + texto.encode('utf-16-le')


def envchange(tipo, nuevo, viejo=b''):
    cuerpo = bytes([tipo]) + nuevo + viejo
    return b'\xe3' + struct.pack('<H', len(cuerpo)) + cuerpo


def done(estado=0):
    return b'\xfd' + struct.pack('<HHQ', estado, 0, 0)


# ---------------------------------------------------------------- DER / SPNEGO / NTLM
def der(etiqueta, contenido):
    n = len(contenido)
    if n < 0x80:
        largo = bytes([n])
    elif n < 0x100:
        largo = bytes([0x81, n])
    else:
        largo = bytes([0x82]) + struct.pack('>H', n)
    return bytes([etiqueta]) + largo + contenido


def buscar_ntlm(datos):
    """El mensaje NTLM va dentro del token SPNEGO; basta con localizar su firma."""
    i = datos.find(b'NTLMSSP\0')
    return datos[i:] if i >= 0 else b''


def reto_ntlm(negociar):
    banderas = struct.unpack_from('<I', negociar, 12)[0] if len(negociar) >= 16 else 0xe2088237
    banderas = (banderas & ~0x2) | 0x00800000 | 0x00010000
    dominio, equipo = 'NORTHWIND'.encode('utf-16-le'), 'SQLSTANDIN'.encode('utf-16-le')
    marca = (int(time.time()) + 11644473600) * 10000000
    info = b''
    for tipo, valor in ((2, dominio), (1, equipo), (4, dominio), (3, equipo), (7, struct.pack('<Q', marca))):
        info += struct.pack('<HH', tipo, len(valor)) + valor
    info += b'\0\0\0\0'
    inicio = 56
    cabecera = (b'NTLMSSP\0' + struct.pack('<I', 2) + struct.pack('<HHI', len(dominio), len(dominio), inicio)
                + struct.pack('<I', banderas) + os.urandom(8) + b'\0' * 8
                + struct.pack('<HHI', len(info), len(info), inicio + len(dominio))
                + bytes([10, 0]) + struct.pack('<H', 19041) + b'\0\0\0\x0f')
    return cabecera + dominio + info


def respuesta_spnego(ntlm):
    contenido = (der(0xA0, der(0x0A, b'\x01')) + der(0xA1, der(0x06, OID_NTLM))
                 + der(0xA2, der(0x04, ntlm)))
    return der(0xA1, der(0x30, contenido))


# ---------------------------------------------------------------- conexión
class Conexion:
    def __init__(self, zocalo, base):
        self.zocalo = zocalo
        self.sesion = tsql.Sesion(base)

    def leer_mensaje(self):
        tipo, estado, datos = None, 0, b''
        while True:
            cabecera = self.recibir(8)
            if not cabecera:
                return None, 0, b''
            t, s, largo = struct.unpack('>BBH', cabecera[:4])
            if tipo is None:
                tipo, estado = t, s
            datos += self.recibir(largo - 8)
            if s & 1:
                return tipo, estado, datos

    def recibir(self, n):
        datos = b''
        while len(datos) < n:
            parte = self.zocalo.recv(n - len(datos))
            if not parte:
                return b''
            datos += parte
        return datos

    def enviar(self, tipo, datos):
        tam = 4096 - 8
        trozos = [datos[i:i + tam] for i in range(0, len(datos), tam)] or [b'']
        for n, trozo in enumerate(trozos):
            ultimo = n == len(trozos) - 1
            self.zocalo.sendall(struct.pack('>BBHHBB', tipo, 1 if ultimo else 0, len(trozo) + 8, 0, (n + 1) % 256, 0) + trozo)

    def atender(self):
        while True:
            tipo, estado, datos = self.leer_mensaje()
            if tipo is None:
                break
            if estado & 0x08:
                self.sesion.reiniciar()
            if tipo == 0x12:
                self.enviar(0x04, self.prelogin())
            elif tipo == 0x10:
                ib, cb = struct.unpack_from('<HH', datos, 78)
                ntlm = buscar_ntlm(datos[ib:ib + cb])
                ficha = respuesta_spnego(reto_ntlm(ntlm))
                self.enviar(0x04, b'\xed' + struct.pack('<H', len(ficha)) + ficha)
            elif tipo == 0x11:
                self.enviar(0x04, self.aceptar())
            elif tipo == 0x01:
                self.enviar(0x04, self.sesion.lote(self.sin_cabeceras(datos).decode('utf-16-le')))
            elif tipo == 0x03:
                self.enviar(0x04, self.sesion.rpc(self.sin_cabeceras(datos)))
            elif tipo == 0x0E:
                self.enviar(0x04, self.transaccion(self.sin_cabeceras(datos)))
            elif tipo == 0x06:
                self.enviar(0x04, done(0x20))
        self.sesion.cerrar()

    @staticmethod
    def sin_cabeceras(datos):
        return datos[struct.unpack_from('<I', datos, 0)[0]:]

    @staticmethod
    def prelogin():
        opciones = [(0, bytes([16, 0, 0, 0, 0, 0])), (1, b'\x02'), (2, b'\x00'), (3, b'\0\0\0\0'), (4, b'\x00')]
        desplazamiento = 5 * len(opciones) + 1
        cabecera, cuerpo = b'', b''
        for token, valor in opciones:
            cabecera += struct.pack('>BHH', token, desplazamiento + len(cuerpo), len(valor))
            cuerpo += valor
        return cabecera + b'\xff' + cuerpo

    @staticmethod
    def aceptar():
        nombre = 'Microsoft SQL Server'
        ack = struct.pack('<B', 1) + bytes([0x74, 0, 0, 4]) + b_varchar(nombre) + bytes([16, 0, 0, 0])
        return (envchange(1, b_varchar('Northwind'), b_varchar('master'))
                + envchange(7, bytes([5]) + tsql.COLACION, b'\0')
                + envchange(4, b_varchar('4096'), b_varchar('4096'))
                + b'\xad' + struct.pack('<H', len(ack)) + ack + done())

    def transaccion(self, datos):
        """Peticiones de SqlTransaction: empezar (5), confirmar (7) y deshacer (8)."""
        peticion = struct.unpack_from('<H', datos, 0)[0]
        descriptor = bytes([8]) + struct.pack('<Q', id(self))
        salida = tsql.Salida()
        try:
            if peticion == 5:
                self.sesion.empezar()
                salida.datos += envchange(8, descriptor, b'\0')
            elif peticion == 7:
                self.sesion.confirmar()
                salida.datos += envchange(9, b'\0', descriptor)
            elif peticion == 8:
                self.sesion.deshacer()
                salida.datos += envchange(10, b'\0', descriptor)
        except tsql.ErrorSQL as e:
            salida.mensaje(e.numero, e.texto, e.clase)
        salida.fin(0xFD, 0x2 if salida.error else 0)
        return bytes(salida.datos)


def main():
    argumentos = argparse.ArgumentParser()
    argumentos.add_argument('--base', default=os.path.join(os.path.dirname(os.path.abspath(__file__)), 'Northwind.db'))
    argumentos.add_argument('--puerto', type=int, default=1433)
    opciones = argumentos.parse_args()
    tsql.crear_base(opciones.base, os.path.join(RAIZ, 'Northwind.sql'))
    servidor = socket.socket()
    servidor.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    servidor.bind(('127.0.0.1', opciones.puerto))
    servidor.listen(8)
    print('Sustituto de SQL Server escuchando en 127.0.0.1:%d, base %s' % (opciones.puerto, opciones.base), flush=True)
    while True:
        zocalo, _ = servidor.accept()
        threading.Thread(target=lambda z=zocalo: Conexion(z, opciones.base).atender(), daemon=True).start()


if __name__ == '__main__':
    main()
