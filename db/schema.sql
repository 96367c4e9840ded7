-- The tables that the invoice error control job reads and writes.
CREATE TABLE IF NOT EXISTS Empresa (
   EmpresaId bigint PRIMARY KEY,
   EmpresaCorreo varchar
);

CREATE TABLE IF NOT EXISTS FEFactura (
   EmpresaId bigint,
   FEFechaAlta date,
   FECabId bigint,
   FEFinInterfase char(1),
   FEFacturaEsExterna smallint,
   FECabEstadoFactura char(2),
   FECabTmstFirma timestamp,
   PRIMARY KEY (EmpresaId, FEFechaAlta, FECabId)
);

CREATE TABLE IF NOT EXISTS Parametro (
   ParametroNombre varchar PRIMARY KEY,
   ParametroValor varchar
);

CREATE TABLE IF NOT EXISTS EmpresaParametro (
   EmpresaId bigint,
   ParametroNombre varchar,
   EmpresaParametroValor varchar,
   PRIMARY KEY (EmpresaId, ParametroNombre)
);

CREATE TABLE IF NOT EXISTS MailMensaje (
   EmpresaId bigint,
   MailMensajeId bigint,
   MailMensajeFrom varchar,
   MailMensajeTo varchar,
   MailMensajeFechaHoraEnvio timestamp,
   MailMensajeFechaHoraRecepcion timestamp,
   MailMensajeEntradaSalida char(1),
   MailMensajeProcesado smallint,
   MailMensajeSubject varchar,
   MailMensajeBodyHtml text,
   MailMensajeUniqueId varchar,
   MailMensajeError varchar,
   PRIMARY KEY (EmpresaId, MailMensajeId)
);
