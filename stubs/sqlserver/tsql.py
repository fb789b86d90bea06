"""Sustituto de SQL Server (stand-in): intérprete del T-SQL que envía este proyecto.

Separa los lotes en sentencias, ejecuta el control de flujo, las variables, los procedimientos,
OPENXML y FOR XML por su cuenta, y deja en SQLite el almacenamiento, las claves y las
transacciones. Devuelve los resultados ya codificados como fichas TDS.
"""
import base64, datetime, os, re, sqlite3, struct, sys
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape, quoteattr

COLACION = bytes.fromhex('0904d00034')
INICIOS = {'select', 'insert', 'update', 'delete', 'declare', 'set', 'if', 'else', 'begin', 'end',
           'exec', 'execute', 'print', 'return', 'commit', 'rollback', 'create'}
TOKEN = re.compile(r"(?P<esp>\s+|--[^\n]*|/\*.*?\*/)|(?P<cad>[Nn]?'(?:[^']|'')*')|(?P<cor>\[[^\]]*\])"
                   r"|(?P<var>@@?\w+)|(?P<num>\d+(?:\.\d+)?)|(?P<pal>[^\W\d]\w*)|(?P<op><>|!=|<=|>=|\S)", re.S)
FECHA = re.compile(r'^(\d{4})-(\d\d)-(\d\d)(?:[T ](\d\d):(\d\d)(?::(\d\d)(?:\.(\d{1,3}))?)?)?$')
COLUMNA_XML = 'XML_F52E2B61-18A1-11d1-B105-00805F49916B'


class ErrorSQL(Exception):
    def __init__(self, numero, texto, clase=16, aborta=False):
        Exception.__init__(self, texto)
        self.numero, self.texto, self.clase, self.aborta = numero, texto, clase, aborta


# ---------------------------------------------------------------- fechas
def fecha_sql(valor):
    """Texto o datetime a la forma con la que se guardan las fechas: AAAA-MM-DDTHH:MM:SS.mmm."""
    if valor is None or isinstance(valor, datetime.datetime):
        return valor and valor.strftime('%Y-%m-%dT%H:%M:%S.') + '%03d' % (valor.microsecond // 1000)
    texto = str(valor).strip()
    m = FECHA.match(texto)
    if m:
        a, me, d, h, mi, s, ms = (int(x or 0) for x in m.groups())
        ms = int((m.group(7) or '0').ljust(3, '0'))
    else:
        m = re.match(r'^(\d{1,2})/(\d{1,2})/(\d{4})(?: (\d\d):(\d\d)(?::(\d\d))?)?$', texto)
        if not m:
            raise ErrorSQL(241, 'Conversion failed when converting date and/or time from character string.')
        me, d, a, h, mi, s = (int(x or 0) for x in m.groups())
        ms = 0
    try:
        return fecha_sql(datetime.datetime(a, me, d, h, mi, s, ms * 1000))
    except ValueError:
        raise ErrorSQL(242, 'The conversion of a varchar data type to a datetime data type resulted in an out-of-range value.')


def a_datetime(texto):
    m = FECHA.match(texto)
    a, me, d, h, mi, s = (int(x or 0) for x in m.groups()[:6])
    return datetime.datetime(a, me, d, h, mi, s, int((m.group(7) or '0').ljust(3, '0')) * 1000)


def datepart(parte, valor):
    f = a_datetime(fecha_sql(valor))
    campo = {'yy': 'year', 'yyyy': 'year', 'mm': 'month', 'm': 'month', 'dd': 'day', 'd': 'day', 'hh': 'hour',
             'mi': 'minute', 'n': 'minute', 'ss': 'second', 's': 'second'}.get(parte.lower(), parte.lower())
    return getattr(f, campo)


# ---------------------------------------------------------------- codificación TDS
def tipo_de(valores, declarado=''):
    """TYPE_INFO de una columna de resultados según el tipo declarado en su tabla o sus valores."""
    for partes, info in (('image binary', b'\xa5\xff\xff'), ('date', b'\x6f\x08'), ('bigint', b'\x26\x08'),
                         ('int bit', b'\x26\x04'), ('money real float', b'\x6d\x08'), ('char text', b'\xe7\xff\xff' + COLACION)):
        if any(p in declarado for p in partes.split()):
            return info
    muestra = [v for v in valores if v is not None]
    if muestra and all(isinstance(v, int) for v in muestra):
        return b'\x26\x08' if any(abs(v) > 0x7FFFFFFF for v in muestra) else b'\x26\x04'
    if muestra and all(isinstance(v, (int, float)) for v in muestra):
        return b'\x6d\x08'
    if muestra and all(isinstance(v, bytes) for v in muestra):
        return b'\xa5\xff\xff'
    if muestra and all(isinstance(v, str) and FECHA.match(v) for v in muestra):
        return b'\x6f\x08'
    return b'\xe7\xff\xff' + COLACION


def codificar(info, valor):
    """Valor con el TYPE_INFO dado (el de una columna o el que el cliente envió con un parámetro)."""
    t = info[0]
    if t in (0x26, 0x68, 0x6d, 0x6e, 0x6f):
        if valor is None:
            return b'\0'
        n = info[1]
        if t == 0x26 or t == 0x68:
            datos = int(valor).to_bytes(n, 'little', signed=True)
        elif t == 0x6d:
            datos = struct.pack('<d' if n == 8 else '<f', float(valor))
        elif t == 0x6e:
            v = int(round(float(valor) * 10000))
            datos = struct.pack('<iI', v >> 32, v & 0xFFFFFFFF) if n == 8 else struct.pack('<i', v)
        else:
            f = a_datetime(fecha_sql(valor))
            dias = (f.date() - datetime.date(1900, 1, 1)).days
            segundos = f.hour * 3600 + f.minute * 60 + f.second + f.microsecond / 1e6
            datos = struct.pack('<iI', dias, int(round(segundos * 300)))
        return bytes([len(datos)]) + datos
    if valor is not None and not isinstance(valor, bytes):
        valor = str(valor).encode('utf-16-le' if t in (0xe7, 0xef) else 'cp1252', 'replace')
    if struct.unpack_from('<H', info, 1)[0] == 0xFFFF:
        if valor is None:
            return b'\xff' * 8
        return struct.pack('<QI', len(valor), len(valor)) + valor + b'\0\0\0\0' if valor else struct.pack('<QI', 0, 0)
    if valor is None:
        return b'\xff\xff'
    valor = valor[:struct.unpack_from('<H', info, 1)[0]]
    return struct.pack('<H', len(valor)) + valor


def leer_parametro(d, p):
    """Lee TYPE_INFO y valor de un parámetro RPC; devuelve (info, valor, posición siguiente)."""
    inicio, t = p, d[p]
    p += 1
    if t in (0x26, 0x68, 0x6d, 0x6e, 0x6f, 0x6a, 0x6c):
        p += 1
        if t in (0x6a, 0x6c):
            p += 2
        info, n = d[inicio:p], d[p]
        datos, p = d[p + 1:p + 1 + n], p + 1 + n
        if n == 0:
            return info, None, p
        if t in (0x26, 0x68):
            return info, int.from_bytes(datos, 'little', signed=True), p
        if t == 0x6d:
            return info, struct.unpack('<d' if n == 8 else '<f', datos)[0], p
        if t == 0x6e:
            alto, bajo = struct.unpack('<iI', datos) if n == 8 else (0, struct.unpack('<i', datos)[0])
            return info, ((alto << 32) + bajo) / 10000, p
        if t == 0x6f:
            if n == 4:
                dias, minutos = struct.unpack('<HH', datos)
                return info, fecha_sql(datetime.datetime(1900, 1, 1) + datetime.timedelta(days=dias, minutes=minutos)), p
            dias, tics = struct.unpack('<iI', datos)
            return info, fecha_sql(datetime.datetime(1900, 1, 1) + datetime.timedelta(days=dias, milliseconds=round(tics * 10 / 3))), p
        valor = int.from_bytes(datos[1:], 'little') / 10 ** info[3]
        return info, valor if datos[0] else -valor, p
    if t in (0x22, 0x23, 0x63):
        p += 4 + (5 if t != 0x22 else 0)
        info, n = d[inicio:p], struct.unpack_from('<I', d, p)[0]
        if n == 0xFFFFFFFF:
            return info, None, p + 4
        datos, p = d[p + 4:p + 4 + n], p + 4 + n
    else:
        maximo = struct.unpack_from('<H', d, p)[0]
        p += 2 + (5 if t in (0xe7, 0xef, 0xa7, 0xaf) else 0)
        info = d[inicio:p]
        if maximo == 0xFFFF:
            total = struct.unpack_from('<Q', d, p)[0]
            p += 8
            if total == 0xFFFFFFFFFFFFFFFF:
                return info, None, p
            datos = b''
            while True:
                n = struct.unpack_from('<I', d, p)[0]
                datos, p = datos + d[p + 4:p + 4 + n], p + 4 + n
                if n == 0:
                    break
        else:
            n = struct.unpack_from('<H', d, p)[0]
            if n == 0xFFFF:
                return info, None, p + 2
            datos, p = d[p + 2:p + 2 + n], p + 2 + n
    if t in (0xe7, 0xef, 0x63):
        return info, datos.decode('utf-16-le'), p
    if t in (0xa7, 0xaf, 0x23):
        return info, datos.decode('cp1252'), p
    return info, bytes(datos), p


# ---------------------------------------------------------------- análisis
def separar(texto):
    fichas = []
    for m in TOKEN.finditer(texto):
        if m.lastgroup != 'esp':
            fichas.append((m.lastgroup, m.group()))
    return fichas


def palabra(ficha):
    return ficha[1].lower() if ficha and ficha[0] == 'pal' else None


def partir(fichas, separador=','):
    """Parte por el separador que esté fuera de paréntesis."""
    partes, actual, nivel = [], [], 0
    for f in fichas:
        nivel += (f[1] == '(') - (f[1] == ')')
        if nivel == 0 and f[1] == separador and f[0] == 'op':
            partes.append(actual)
            actual = []
        else:
            actual.append(f)
    return partes + [actual] if actual else partes


class Analizador:
    def __init__(self, fichas):
        self.f, self.p = fichas, 0

    def ver(self, n=0):
        return self.f[self.p + n] if self.p + n < len(self.f) else None

    def bloque(self, hasta_end=False):
        lista = []
        while self.ver() is not None:
            if palabra(self.ver()) == 'end' and hasta_end:
                self.p += 1
                return lista
            s = self.sentencia()
            if s:
                lista.append(s)
        if hasta_end:
            raise ErrorSQL(102, "Incorrect syntax near the end of the batch: BEGIN without END.", 15, True)
        return lista

    def sentencia(self):
        f = self.ver()
        clave = palabra(f)
        if f[1] == ';':
            self.p += 1
            return None
        if clave == 'if':
            self.p += 1
            condicion = self.hasta_inicio()
            entonces = self.sentencia()
            sino = None
            while self.ver() and self.ver()[1] == ';':
                self.p += 1
            if palabra(self.ver()) == 'else':
                self.p += 1
                sino = self.sentencia()
            return ('if', condicion, entonces, sino)
        if clave == 'begin' and palabra(self.ver(1)) not in ('tran', 'transaction'):
            self.p += 1
            return ('bloque', self.bloque(True))
        if clave == 'create' and palabra(self.ver(1)) in ('proc', 'procedure'):
            resto, self.p = self.f[self.p:], len(self.f)
            return ('simple', resto)
        if clave in ('else', 'end') or (clave not in INICIOS and self.p > 0):
            raise ErrorSQL(156 if clave else 102, "Incorrect syntax near '%s'." % f[1], 15, True)
        inicio = self.p
        self.p += 1
        if clave in ('begin', 'commit', 'rollback'):
            if palabra(self.ver()) in ('tran', 'transaction'):
                self.p += 1
                if self.ver() and self.ver()[0] in ('pal', 'cor') and palabra(self.ver()) not in INICIOS:
                    self.p += 1
            return ('simple', self.f[inicio:self.p])
        self.hasta_inicio({'insert': 'select', 'update': 'set'}.get(clave))
        return ('simple', self.f[inicio:self.p])

    def hasta_inicio(self, permitida=None):
        inicio, nivel = self.p, 0
        while self.ver() is not None:
            f = self.ver()
            if nivel == 0 and (f[1] == ';' or palabra(f) in INICIOS):
                if palabra(f) == permitida:
                    permitida = None
                else:
                    break
            nivel += (f[1] == '(') - (f[1] == ')')
            self.p += 1
        return self.f[inicio:self.p]


# ---------------------------------------------------------------- salida
class Salida:
    def __init__(self):
        self.datos = bytearray()
        self.error = False

    def fin(self, token, estado=0, filas=None):
        if filas is not None:
            estado |= 0x10
        self.datos += bytes([token]) + struct.pack('<HHQ', estado, 0xC1, filas or 0)

    def mensaje(self, numero, texto, clase, proc=''):
        cuerpo = (struct.pack('<iBB', numero, 1, clase) + struct.pack('<H', len(texto)) + texto.encode('utf-16-le')
                  + bytes([10]) + 'SQLSTANDIN'.encode('utf-16-le') + bytes([len(proc)]) + proc.encode('utf-16-le')
                  + struct.pack('<i', 1))
        self.datos += bytes([0xAA if clase > 10 else 0xAB]) + struct.pack('<H', len(cuerpo)) + cuerpo
        self.error |= clase > 10

    def resultado(self, nombres, filas, declarados={}):
        tipos = [tipo_de([fila[i] for fila in filas], declarados.get(n.lower(), '')) for i, n in enumerate(nombres)]
        self.datos += b'\x81' + struct.pack('<H', len(nombres))
        for nombre, info in zip(nombres, tipos):
            self.datos += struct.pack('<IH', 0, 1) + info + bytes([len(nombre)]) + nombre.encode('utf-16-le')
        for fila in filas:
            self.datos += b'\xd1' + b''.join(codificar(info, v) for info, v in zip(tipos, fila))


class Ambito:
    def __init__(self, variables=None, proc=''):
        self.vars = variables or {}
        self.proc = proc
        self.retorno = None


# ---------------------------------------------------------------- sesión
def abrir(base):
    bd = sqlite3.connect(base, isolation_level=None, check_same_thread=False, timeout=30)
    bd.execute('PRAGMA foreign_keys = ON')
    bd.execute('PRAGMA journal_mode = WAL')
    bd.execute('CREATE TABLE IF NOT EXISTS __procedimientos (nombre TEXT PRIMARY KEY COLLATE NOCASE, texto TEXT)')
    ahora = lambda: fecha_sql(datetime.datetime.now())
    bd.create_function('getdate', 0, ahora)
    bd.create_function('datepart', 2, datepart)
    for parte in ('year', 'month', 'day'):
        bd.create_function(parte, 1, lambda v, parte=parte: datepart(parte, v))
    return bd


def crear_base(base, script):
    """Carga Northwind.sql, lote a lote (separados por GO), cuando la base aún no existe."""
    if os.path.exists(base):
        return
    sesion = Sesion(base)
    with open(script, encoding='utf-8') as archivo:
        for lote in re.split(r'(?im)^\s*GO\s*$', archivo.read()):
            if lote.strip():
                salida = sesion.ejecutar_lote(lote, Ambito(), Salida())
                if salida.error:
                    print('Northwind.sql: error en el lote:\n' + lote, file=sys.stderr)
    sesion.cerrar()


class Sesion:
    def __init__(self, base):
        self.bd = abrir(base)
        self.nivel = 0
        self.reiniciar()

    def reiniciar(self):
        if self.bd.in_transaction:
            self.bd.execute('ROLLBACK')
        self.nivel, self.error, self.filas, self.identidad = 0, 0, 0, set()
        self.documentos, self.temporales = {}, []

    def cerrar(self):
        self.reiniciar()
        self.bd.close()

    def empezar(self):
        if self.nivel == 0:
            self.bd.execute('BEGIN')
        self.nivel += 1

    def confirmar(self):
        if self.nivel == 0:
            raise ErrorSQL(3902, 'The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.')
        self.nivel -= 1
        if self.nivel == 0:
            self.bd.execute('COMMIT')

    def deshacer(self):
        if self.nivel == 0:
            raise ErrorSQL(3903, 'The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.')
        self.nivel = 0
        self.bd.execute('ROLLBACK')

    # ------------------------------------------------ peticiones
    def lote(self, texto):
        salida = self.ejecutar_lote(texto, Ambito(), Salida())
        salida.fin(0xFD, 0x2 if salida.error else 0)
        return bytes(salida.datos)

    def rpc(self, d):
        n = struct.unpack_from('<H', d, 0)[0]
        if n == 0xFFFF:
            nombre, p = {10: 'sp_executesql'}.get(struct.unpack_from('<H', d, 2)[0], ''), 4
        else:
            nombre, p = d[2:2 + 2 * n].decode('utf-16-le'), 2 + 2 * n
        p += 2
        argumentos = []
        while p < len(d) and d[p] not in (0x80, 0xFF, 0xFE):
            largo = d[p]
            arg = d[p + 1:p + 1 + 2 * largo].decode('utf-16-le')
            salida_ = d[p + 1 + 2 * largo] & 1
            info, valor, p = leer_parametro(d, p + 2 + 2 * largo)
            argumentos.append((arg.lstrip('@').lower() or None, valor, salida_, info, arg))
        salida = Salida()
        try:
            if nombre.lower() == 'sp_executesql':
                ambito = Ambito({a[0]: a[1] for a in argumentos[2:]}, 'sp_executesql')
                self.ejecutar_lote(argumentos[0][1], ambito, salida, True)
                estado, valores = 0, {}
            else:
                estado, valores = self.llamar(nombre, [(a[0], a[1]) for a in argumentos], salida)
            salida.datos += b'\x79' + struct.pack('<i', estado)
            for orden, (clave, _, es_salida, info, arg) in enumerate(argumentos):
                if es_salida:
                    salida.datos += (b'\xac' + struct.pack('<H', orden) + bytes([len(arg)]) + arg.encode('utf-16-le')
                                     + b'\x01' + struct.pack('<IH', 0, 1) + info + codificar(info, valores.get(clave)))
        except ErrorSQL as e:
            salida.mensaje(e.numero, e.texto, e.clase, nombre)
        salida.fin(0xFE, 0x2 if salida.error else 0)
        return bytes(salida.datos)

    # ------------------------------------------------ ejecución
    def ejecutar_lote(self, texto, ambito, salida, en_proc=False):
        try:
            fichas = separar(texto)
            if fichas and fichas[0][0] in ('pal', 'cor') and palabra(fichas[0]) not in INICIOS:
                fichas = [('pal', 'exec')] + fichas
            sentencias = Analizador(fichas).bloque()
        except ErrorSQL as e:
            salida.mensaje(e.numero, e.texto, e.clase)
            return salida
        try:
            self.bloque(sentencias, ambito, salida, en_proc)
        except ErrorSQL as e:
            salida.mensaje(e.numero, e.texto, e.clase, ambito.proc)
        return salida

    def bloque(self, sentencias, ambito, salida, en_proc):
        for s in sentencias:
            if ambito.retorno is not None:
                return
            if s[0] == 'bloque':
                self.bloque(s[1], ambito, salida, en_proc)
            elif s[0] == 'if':
                if self.evaluar(['case', 'when'] + s[1] + ['then', '1', 'else', '0', 'end'], ambito):
                    self.bloque([s[2]], ambito, salida, en_proc)
                elif s[3]:
                    self.bloque([s[3]], ambito, salida, en_proc)
            else:
                try:
                    self.error = 0
                    self.simple(s[1], ambito, salida, 0xFF if en_proc else 0xFD)
                except ErrorSQL as e:
                    if e.aborta:
                        raise
                    salida.mensaje(e.numero, e.texto, e.clase, ambito.proc)
                    self.error = e.numero

    def traducir(self, fichas, ambito):
        """Fichas T-SQL a texto SQLite con parámetros con nombre."""
        texto, valores, i = [], {'g_error': self.error, 'g_rowcount': self.filas, 'g_trancount': self.nivel}, 0
        while i < len(fichas):
            tipo, t = fichas[i] if isinstance(fichas[i], tuple) else ('pal', fichas[i])
            if tipo == 'var' and t.startswith('@@'):
                texto.append(':g_' + t[2:].lower())
            elif tipo == 'var':
                clave = t[1:].lower()
                if clave not in ambito.vars:
                    raise ErrorSQL(137, 'Must declare the scalar variable "%s".' % t, 15)
                valores['v_' + clave] = ambito.vars[clave]
                texto.append(':v_' + clave)
            elif tipo == 'cor':
                texto.append('"%s"' % t[1:-1])
            elif tipo == 'cad':
                texto.append(t.lstrip('Nn'))
            elif t.lower() == 'dbo' and i + 1 < len(fichas) and fichas[i + 1][1] == '.':
                i += 1
            elif t.lower() == 'datepart':
                texto.append("datepart('%s'" % fichas[i + 2][1])
                i += 2
            elif t.lower() == 'openxml':
                fin = i + 1
                while palabra(fichas[fin]) != 'with':
                    fin += 1
                nivel, fin = 0, fin + 1
                while True:
                    nivel += (fichas[fin][1] == '(') - (fichas[fin][1] == ')')
                    fin += 1
                    if nivel == 0:
                        break
                texto.append(self.openxml(fichas[i + 2:fin], ambito))
                i = fin - 1
            else:
                texto.append(t)
            i += 1
        return ' '.join(texto), valores

    def consulta(self, fichas, ambito):
        sql, valores = self.traducir(fichas, ambito)
        try:
            cursor = self.bd.execute(sql, valores)
            return cursor, cursor.fetchall() if cursor.description else []
        except sqlite3.Error as e:
            raise self.error_sqlite(e, fichas, sql, valores)
        finally:
            while self.temporales:
                self.bd.execute('DROP TABLE %s' % self.temporales.pop())

    def evaluar(self, fichas, ambito):
        fichas = [f if isinstance(f, tuple) else ('pal', f) for f in fichas]
        return self.consulta([('pal', 'select')] + fichas, ambito)[1][0][0]

    def error_sqlite(self, e, fichas, sql, valores):
        texto, verbo = str(e), fichas[0][1].upper()
        if 'UNIQUE' in texto:
            tabla = texto.split(': ')[1].split('.')[0]
            return ErrorSQL(2627, "Violation of PRIMARY KEY constraint 'PK_%s'. Cannot insert duplicate key in object 'dbo.%s'." % (tabla, tabla), 14)
        if 'FOREIGN KEY' in texto:
            # SQLite no dice qué clave falló: se repite la sentencia con las claves diferidas y
            # foreign_key_check señala la fila y la clave que quedarían rotas.
            self.bd.execute('SAVEPOINT clave')
            self.bd.execute('PRAGMA defer_foreign_keys = ON')
            try:
                self.bd.execute(sql, valores)
                tabla, _, padre, clave = self.bd.execute('PRAGMA foreign_key_check').fetchone()
            finally:
                self.bd.execute('PRAGMA defer_foreign_keys = OFF')
                self.bd.execute('ROLLBACK TO clave')
                self.bd.execute('RELEASE clave')
            desde, hacia = next(c[3:5] for c in self.bd.execute('PRAGMA foreign_key_list("%s")' % tabla) if c[0] == clave)
            definicion = self.bd.execute('SELECT sql FROM sqlite_master WHERE name = ?', (tabla,)).fetchone()[0]
            nombre = re.search(r'%s\b[^,]*?CONSTRAINT\s+(\w+)' % desde, definicion, re.I)
            nombre = nombre.group(1) if nombre else 'FK_%s_%s' % (tabla, padre)
            mismo = 'SAME TABLE ' if tabla == padre else ''
            if verbo == 'DELETE':
                detalle = '%sREFERENCE constraint "%s". The conflict occurred in database "Northwind", table "dbo.%s", column \'%s\'' % (mismo, nombre, tabla, desde)
            else:
                detalle = 'FOREIGN KEY %sconstraint "%s". The conflict occurred in database "Northwind", table "dbo.%s", column \'%s\'' % (mismo, nombre, padre, hacia)
            return ErrorSQL(547, 'The %s statement conflicted with the %s.' % (verbo, detalle))
        if 'NOT NULL' in texto:
            tabla, columna = texto.split(': ')[1].split('.')
            return ErrorSQL(515, "Cannot insert the value NULL into column '%s', table 'Northwind.dbo.%s'; column does not allow nulls. %s fails." % (columna, tabla, verbo))
        if 'no such table' in texto:
            return ErrorSQL(208, "Invalid object name '%s'." % texto.split(': ')[1])
        if 'no such column' in texto:
            return ErrorSQL(207, "Invalid column name '%s'." % texto.split(': ')[1])
        return ErrorSQL(102, 'Incorrect syntax: %s' % texto, 15)

    def simple(self, fichas, ambito, salida, token):
        clave = palabra(fichas[0])
        segunda = palabra(fichas[1]) if len(fichas) > 1 else None
        if clave == 'declare':
            for parte in partir(fichas[1:]):
                ambito.vars[parte[0][1][1:].lower()] = None
                if any(f[1] == '=' for f in parte):
                    igual = [f[1] for f in parte].index('=')
                    ambito.vars[parte[0][1][1:].lower()] = self.evaluar(parte[igual + 1:], ambito)
        elif clave == 'set' and segunda == 'identity_insert':
            tabla = fichas[2][1].strip('[]').lower()
            (self.identidad.add if palabra(fichas[3]) == 'on' else self.identidad.discard)(tabla)
        elif clave == 'set' and fichas[1][0] == 'var':
            ambito.vars[fichas[1][1][1:].lower()] = self.evaluar(fichas[3:], ambito)
        elif clave == 'set':
            pass
        elif clave == 'print':
            salida.mensaje(0, str(self.evaluar(fichas[1:], ambito)), 0, ambito.proc)
        elif clave == 'return':
            ambito.retorno = int(self.evaluar(fichas[1:], ambito)) if len(fichas) > 1 else 0
        elif clave == 'begin':
            self.empezar()
        elif clave == 'commit':
            self.confirmar()
        elif clave == 'rollback':
            self.deshacer()
        elif clave == 'create':
            self.crear(fichas)
        elif clave in ('exec', 'execute'):
            self.exec(fichas[1:], ambito, salida)
        elif clave == 'select':
            self.seleccionar(fichas, ambito, salida, token)
        else:
            if clave == 'insert':
                self.comprobar_identidad(fichas)
            cursor, _ = self.consulta(fichas, ambito)
            self.filas = cursor.rowcount
            salida.fin(token, 0x1, self.filas)

    def comprobar_identidad(self, fichas):
        i = 2 if palabra(fichas[1]) == 'into' else 1
        tabla = fichas[i][1].strip('[]')
        if i + 1 >= len(fichas) or fichas[i + 1][1] != '(' or tabla.lower() in self.identidad:
            return
        columnas = [c[1] for c in self.bd.execute('PRAGMA table_info("%s")' % tabla) if c[2] == 'INTEGER' and c[5] == 1]
        if columnas and columnas[0].lower() in [palabra(f) for f in partir(fichas[i + 2:], ')')[0]]:
            raise ErrorSQL(544, "Cannot insert explicit value for identity column in table '%s' when IDENTITY_INSERT is set to OFF." % tabla)

    def seleccionar(self, fichas, ambito, salida, token):
        modo = None
        for n, f in enumerate(fichas):
            if palabra(f) == 'for' and n + 1 < len(fichas) and palabra(fichas[n + 1]) == 'xml':
                modo, fichas = [palabra(x) for x in fichas[n + 2:] if palabra(x)], fichas[:n]
                break
        desde = next((n for n, f in enumerate(fichas) if palabra(f) == 'from'), len(fichas))
        elementos = partir(fichas[1:desde])
        if elementos and elementos[0][0][0] == 'var' and len(elementos[0]) > 1 and elementos[0][1][1] == '=':
            cursor, filas = self.consulta([fichas[0]] + sum(([(',', ',')] + e[2:] for e in elementos), [])[1:] + fichas[desde:], ambito)
            for fila in filas:
                for e, valor in zip(elementos, fila):
                    ambito.vars[e[0][1][1:].lower()] = valor
            self.filas = len(filas)
            return
        cursor, filas = self.consulta(fichas, ambito)
        nombres = [d[0] for d in cursor.description]
        if modo is not None:
            xml = self.para_xml(modo, fichas[desde + 1][1].strip('[]') if desde < len(fichas) else 'row', nombres, filas)
            nombres, filas = [COLUMNA_XML], [(xml[i:i + 2033],) for i in range(0, len(xml), 2033)]
        declarados = {}
        if modo is None and desde < len(fichas):
            declarados = {c[1].lower(): c[2].lower() for c in self.bd.execute('PRAGMA table_info("%s")' % fichas[desde + 1][1].strip('[]'))}
        salida.resultado(nombres, filas, declarados)
        self.filas = len(filas)
        salida.fin(token, 0x1, self.filas)

    @staticmethod
    def para_xml(modo, tabla, nombres, filas):
        def texto(v):
            if isinstance(v, bytes):
                return base64.b64encode(v).decode()
            if isinstance(v, str) and FECHA.match(v):
                return v.replace('.000', '')
            return str(v)
        xml = ''
        for fila in filas:
            pares = [(n, texto(v)) for n, v in zip(nombres, fila) if v is not None]
            if 'auto' in modo and 'elements' in modo:
                xml += '<%s>%s</%s>' % (tabla, ''.join('<%s>%s</%s>' % (n, escape(v), n) for n, v in pares), tabla)
            else:
                xml += '<%s %s/>' % (tabla if 'auto' in modo else 'row', ' '.join('%s=%s' % (n, quoteattr(v)) for n, v in pares))
        return xml

    # ------------------------------------------------ CREATE, EXEC y procedimientos
    def crear(self, fichas):
        nombre = fichas[2][1].strip('[]') if palabra(fichas[2]) != 'dbo' else fichas[4][1].strip('[]')
        existe = self.bd.execute("SELECT 1 FROM sqlite_master WHERE lower(name) = lower(?) UNION "
                                 "SELECT 1 FROM __procedimientos WHERE nombre = ?", (nombre, nombre)).fetchall()
        if existe:
            raise ErrorSQL(2714, "There is already an object named '%s' in the database." % nombre)
        if palabra(fichas[1]) in ('proc', 'procedure'):
            self.bd.execute('INSERT INTO __procedimientos VALUES (?, ?)', (nombre, ' '.join(f[1] for f in fichas)))
            return
        traducidas, n = [], 0
        while n < len(fichas):
            if palabra(fichas[n]) == 'identity':
                traducidas[-1] = ('pal', 'INTEGER')
                n += 6 if n + 1 < len(fichas) and fichas[n + 1][1] == '(' else 1
                continue
            traducidas.append(fichas[n])
            n += 1
        self.consulta(traducidas, Ambito())

    def exec(self, fichas, ambito, salida):
        nombre = fichas[0][1].strip('[]')
        if palabra(fichas[0]) == 'dbo':
            nombre, fichas = fichas[2][1].strip('[]'), fichas[2:]
        argumentos = []
        for parte in partir(fichas[1:]):
            salida_ = palabra(parte[-1]) in ('output', 'out')
            parte = parte[:-1] if salida_ else parte
            clave = None
            if len(parte) > 2 and parte[0][0] == 'var' and parte[1][1] == '=':
                clave, parte = parte[0][1][1:].lower(), parte[2:]
            destino = parte[0][1][1:].lower() if salida_ else None
            argumentos.append((clave, self.evaluar(parte, ambito) if not salida_ else ambito.vars.get(destino), destino))
        if nombre.lower() == 'sp_xml_preparedocument':
            try:
                raiz = ET.fromstring(argumentos[1][1])
            except ET.ParseError as e:
                raise ErrorSQL(6602, 'The error description is %s.' % e)
            self.documentos[len(self.documentos) + 1] = raiz
            ambito.vars[argumentos[0][2]] = len(self.documentos)
            return
        if nombre.lower() == 'sp_xml_removedocument':
            self.documentos.pop(argumentos[0][1], None)
            return
        estado, valores = self.llamar(nombre, [(a[0], a[1]) for a in argumentos], salida)
        for orden, a in enumerate(argumentos):
            if a[2]:
                ambito.vars[a[2]] = valores.get(a[0] or list(valores)[orden])
        salida.datos += b'\x79' + struct.pack('<i', estado)
        salida.fin(0xFE, 0x1)

    def llamar(self, nombre, argumentos, salida):
        nombre = nombre.strip().strip('[]')
        nombre = nombre[4:] if nombre.lower().startswith('dbo.') else nombre
        fila = self.bd.execute('SELECT texto FROM __procedimientos WHERE nombre = ?', (nombre,)).fetchone()
        if not fila:
            raise ErrorSQL(2812, "Could not find stored procedure '%s'." % nombre)
        fichas = separar(fila[0])
        como = next(n for n, f in enumerate(fichas) if palabra(f) == 'as')
        cabecera = [f for f in fichas[3:como]]
        if cabecera and cabecera[0][1] == '(':
            cabecera = cabecera[1:-1]
        ambito = Ambito({}, nombre)
        parametros = [p for p in partir(cabecera) if p]
        porNombre = {a[0]: a[1] for a in argumentos if a[0]}
        for orden, p in enumerate(parametros):
            clave = p[0][1][1:].lower()
            if clave in porNombre:
                valor = porNombre.pop(clave)
            elif orden < len(argumentos) and argumentos[orden][0] is None:
                valor = argumentos[orden][1]
            elif any(f[1] == '=' for f in p):
                valor = self.evaluar(p[[f[1] for f in p].index('=') + 1:], ambito)
            else:
                raise ErrorSQL(201, "Procedure or function '%s' expects parameter '@%s', which was not supplied." % (nombre, clave))
            tipo = palabra(p[1])
            if valor is not None and tipo in ('int', 'integer', 'smallint', 'bigint', 'bit', 'tinyint'):
                valor = int(valor)
            elif valor is not None and tipo in ('datetime', 'smalldatetime'):
                valor = fecha_sql(valor)
            ambito.vars[clave] = valor
        if porNombre:
            raise ErrorSQL(8145, '@%s is not a parameter for procedure %s.' % (list(porNombre)[0], nombre))
        self.bloque(Analizador(fichas[como + 1:]).bloque(), ambito, salida, True)
        return ambito.retorno or 0, ambito.vars

    def openxml(self, fichas, ambito):
        """OPENXML(@doc, 'patrón', banderas) WITH (...) como tabla temporal con sus filas."""
        argumentos = partir(fichas[:next(n for n, f in enumerate(fichas) if palabra(f) == 'with') - 1])
        raiz = self.documentos.get(self.evaluar(argumentos[0], ambito))
        if raiz is None:
            raise ErrorSQL(6607, 'sp_xml_removedocument: The value supplied for parameter number 1 is invalid.')
        patron, banderas = self.evaluar(argumentos[1], ambito), int(self.evaluar(argumentos[2], ambito))
        pasos = patron.strip('/').split('/')
        nodos = [raiz] if raiz.tag == pasos[0] else []
        for paso in pasos[1:]:
            nodos = [h for n in nodos for h in n.findall(paso)]
        columnas = []
        for c in partir(fichas[[palabra(f) for f in fichas].index('with') + 2:-1]):
            ruta = c[-1][1].lstrip('Nn')[1:-1] if c[-1][0] == 'cad' else None
            columnas.append((c[0][1].strip('[]'), palabra(c[1]), ruta))
        filas = []
        for nodo in nodos:
            fila = []
            for nombre, tipo, ruta in columnas:
                if ruta:
                    origen, pasos = (raiz, ruta.strip('/').split('/')[1:]) if ruta.startswith('/') else (nodo, ruta.split('/'))
                    for paso in pasos[:-1]:
                        origen = origen.find(paso) if origen is not None else None
                    ultimo = pasos[-1]
                    valor = None if origen is None else (origen.get(ultimo[1:]) if ultimo.startswith('@') else origen.findtext(ultimo))
                else:
                    valor = nodo.get(nombre) if banderas & 1 or not banderas & 2 else None
                    if valor is None and banderas & 2:
                        valor = nodo.findtext(nombre)
                if valor is not None and tipo in ('int', 'integer', 'smallint', 'bigint', 'bit', 'tinyint'):
                    valor = int(valor)
                elif valor is not None and tipo in ('money', 'real', 'float', 'decimal', 'numeric', 'smallmoney'):
                    valor = float(valor)
                elif valor is not None and tipo in ('datetime', 'smalldatetime'):
                    valor = fecha_sql(valor)
                fila.append(valor)
            filas.append(fila)
        tabla = 'temp.openxml_%d' % len(self.temporales)
        self.temporales.append(tabla)
        self.bd.execute('CREATE TABLE %s (%s)' % (tabla, ', '.join('"%s"' % c[0] for c in columnas)))
        self.bd.executemany('INSERT INTO %s VALUES (%s)' % (tabla, ', '.join('?' * len(columnas))), filas)
        return tabla
