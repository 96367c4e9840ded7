/*
 * Runs the invoice error control program against a PostgreSQL database and checks the table rows
 * it leaves. Each test seeds companies, recipients and invoices through short autocommitted
 * connections. It then runs the program through Main, execute or executeSubmit and reads the
 * results back on a fresh connection, so only committed work is seen. The helpers build the
 * expected mail strings in the same space-joined form that Rows produces.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GeneXus.Application;
using GeneXus.Configuration;
using GeneXus.Data;
using GeneXus.Programs;
using Npgsql;
using Xunit;

/// <summary>
/// The jobs of the invoice error control program, against the PostgreSQL database that db/setup.sh starts.
/// Each test starts from empty tables.
/// </summary>
public class ControlFacturasErrorTests
{
   const string Connection = "Host=localhost;Database=facturas;Username=facturas;Password=facturas";
   /// <summary>
   /// The leading and trailing spaces belong to each warning text, since Mail and Body concatenate
   /// these texts unchanged.
   /// </summary>
   const string Rechazo = " DGI RECHAZO COMPROBANTE ", Sobre = " SE RECHAZO SOBRE POR PARTE DE DGI  ", Firma = " SE GENERO ERROR AL FIRMAR ";
   /// <summary>
   /// The runs are expected to process only invoices dated today, so invoice 16, dated yesterday,
   /// stays untouched.
   /// </summary>
   static readonly DateOnly Today = DateOnly.FromDateTime(DateTime.Today);

   /// <summary>
   /// xUnit builds a new instance for each test, so this deletion gives every test empty tables.
   /// </summary>
   public ControlFacturasErrorTests()
   {
      foreach (string table in new[] { "Empresa", "FEFactura", "Parametro", "EmpresaParametro", "MailMensaje" })
         Sql("DELETE FROM " + table);
   }

   [Fact]
   public void ScheduledRunMarksEachCompanysErroredInvoicesAndQueuesAMailPerWarningAndRecipient()
   {
      // The blank third recipient is expected to get no mail.
      Empresa(1, "a@uno", "r1@uno", "r2@uno", " ");
      // With a seeded row at id 7, company 1's queued ids are expected to continue at 8.
      Sql("INSERT INTO MailMensaje (EmpresaId, MailMensajeId) VALUES (1, 7)");
      Factura(1, Today, 10, "BE", false);
      Factura(1, Today, 11, "BS", true);
      Factura(1, Today, 12, null, false);
      Factura(1, Today, 13, "AE", true);
      Factura(1, Today, 14, "BE", true, "E");
      Factura(1, Today, 15, "BE", true, "S");
      Factura(1, Today.AddDays(-1), 16, "BE", false);
      Empresa(2, "b@dos", "r1@dos");
      Factura(2, Today, 10, "BS", true);
      File.Delete("AControlFacturasError.log");

      Assert.Equal(0, acontrolfacturaserror.Main(new string[0]));

      // Invoices 13 (AE and signed) and 16 (dated yesterday) keep an empty FEFinInterfase, and 14
      // already carried E.
      Assert.Equal(new[] { "1 10 E", "1 11 E", "1 12 E", "1 13 ", "1 14 E", "1 15 E", "1 16 ", "2 10 E" },
         Rows("SELECT EmpresaId, FECabId, FEFinInterfase FROM FEFactura ORDER BY EmpresaId, FECabId"));
      // Company 1's mails are grouped by warning, each sent once per recipient: rejection (10 and
      // 15), then envelope (11), then signing (12). Invoice 14, already E, gets none.
      Assert.Equal(new[] { "1 7    ", Mail(1, 8, "a@uno", "r1@uno", 10, Rechazo), Mail(1, 9, "a@uno", "r2@uno", 10, Rechazo),
            Mail(1, 10, "a@uno", "r1@uno", 15, Rechazo), Mail(1, 11, "a@uno", "r2@uno", 15, Rechazo),
            Mail(1, 12, "a@uno", "r1@uno", 11, Sobre), Mail(1, 13, "a@uno", "r2@uno", 11, Sobre),
            Mail(1, 14, "a@uno", "r1@uno", 12, Firma), Mail(1, 15, "a@uno", "r2@uno", 12, Firma),
            Mail(2, 1, "b@dos", "r1@dos", 10, Sobre) },
         Mails());
      // Each log line starts with a timestamp, so only the text after the program name is
      // compared.
      Assert.Equal(new[] { "antes de empresa", "En empresa", "Recorriendo", "En empresa", "Recorriendo", "fin empresa" },
         File.ReadAllLines("AControlFacturasError.log").Select(line => line.Split(" AControlFacturasError ")[1]));
   }

   [Fact]
   public void OneMailPerCompanyJoinsTheWarningsAndKeepsASingleWarningsSubject()
   {
      Sql("INSERT INTO Parametro VALUES ('UNICOMAIL', '1')");
      Empresa(1, "a@uno", "r1@uno", "r2@uno");
      Factura(1, Today, 20, "BE", true);
      Factura(1, Today, 21, "AE", false);
      Empresa(2, "b@dos");
      Factura(2, Today, 30, "BS", true);
      Empresa(3, "c@tres", "r1@tres");
      Factura(3, Today, 40, "AE", true);

      Assert.Equal(0, acontrolfacturaserror.Main(new string[0]));

      // With UNICOMAIL 1, the warnings share one body under the generic subject, and each warning
      // ends with a newline.
      string body = Body(20, Rechazo) + Environment.NewLine + Body(21, Firma) + Environment.NewLine;
      string generic = "Advertencias o Errores Varios - Facturación Electrónica";
      // Company 2 has no recipient, so its single mail has an empty To. Company 3's signed AE
      // invoice queues nothing.
      Assert.Equal(new[] { $"1 1 a@uno r1@uno {generic} {body}", $"1 2 a@uno r2@uno {generic} {body}",
            Mail(2, 1, "b@dos", "", 30, Sobre) + Environment.NewLine },
         Mails());
   }

   [Fact]
   public void ARunOnAConfigurationThatCannotConnectFailsWithExitCode1AndChangesNothing()
   {
      Empresa(1, "a@uno", "r1@uno");
      Factura(1, Today, 10, "BE", true);
      string file = Path.GetTempFileName(), config = Config.ConfigFileName;
      // Port 1 makes the copy's connection fail, while the rest of the configuration stays as in
      // the real file.
      File.WriteAllText(file, File.ReadAllText(config).Replace("Host=localhost", "Host=localhost;Port=1"));
      try
      {
         Assert.Equal(1, acontrolfacturaserror.Main(new[] { @"\config:" + file }));
         Assert.Equal(file, Config.ConfigFileName);
      }
      finally
      {
         // Main switched ConfigFileName to the copy, so restoring it keeps later tests on the real
         // configuration.
         Config.ConfigFileName = config;
         File.Delete(file);
      }
      Assert.Equal(new[] { "1 10 " }, Rows("SELECT EmpresaId, FECabId, FEFinInterfase FROM FEFactura"));
      Assert.Empty(Mails());
   }

   [Fact]
   public void ACallOnTheCallersContextDoesTheWorkAndLeavesItsDataStoreOpen()
   {
      Empresa(1, "a@uno", "r1@uno");
      Factura(1, Today, 10, "BE", true);
      Sql("INSERT INTO Parametro VALUES ('UNICOMAIL', '0')");
      GxContext context = new GxContext();
      DataStoreUtil.LoadDataStores(context);

      new acontrolfacturaserror(context).execute();

      Assert.Equal(new[] { Mail(1, 1, "a@uno", "r1@uno", 10, Rechazo) }, Mails());
      // Reading through the same context after execute shows that its Default data store is still
      // open.
      new prcgetparm(context).execute("UNICOMAIL", out string unicoMail);
      Assert.Equal("0", unicoMail);
      context.CloseConnections();
   }

   [Fact]
   public void ASubmittedRunQueuesTheMailsInTheBackground()
   {
      Empresa(1, "a@uno", "r1@uno");
      Factura(1, Today, 10, "BS", true);
      GxContext context = new GxContext();
      DataStoreUtil.LoadDataStores(context);

      new acontrolfacturaserror(context).executeSubmit();

      Stopwatch waited = Stopwatch.StartNew();
      // executeSubmit returns before the work is done, so the test polls every 100 ms for up to 30
      // seconds.
      while (Mails().Count == 0 && waited.Elapsed.TotalSeconds < 30)
         Thread.Sleep(100);
      Assert.Equal(new[] { Mail(1, 1, "a@uno", "r1@uno", 10, Sobre) }, Mails());
      context.CloseConnections();
   }

   static string Body( long id, string text )
   {
      return "FACTURA CON FECABID =  : " + id + text;
   }

   /// <summary>A queued mail as Mails() lists it.</summary>
   static string Mail( long empresa, long id, string from, string to, long fecabid, string text )
   {
      // {fecabid,15} right-aligns the id in 15 characters, so 10 becomes 13 spaces followed by 10.
      return $"{empresa} {id} {from} {to} ERROR FACTURA CON FECABID =  : {fecabid,15}{text} {Body(fecabid, text)}";
   }

   /// <summary>The queued mails, in order; the outgoing, unprocessed, unsent ones with their address, subject and body.</summary>
   static List<string> Mails()
   {
      // Row 7 is selected by its id because its other columns are null. Every other row must be
      // outgoing, unprocessed and unsent.
      return Rows("SELECT EmpresaId, MailMensajeId, MailMensajeFrom, MailMensajeTo, MailMensajeSubject, MailMensajeBodyHtml FROM MailMensaje" +
         " WHERE MailMensajeId = 7 OR (MailMensajeEntradaSalida = 'S' AND MailMensajeProcesado = 0 AND MailMensajeFechaHoraEnvio IS NULL)" +
         " ORDER BY EmpresaId, MailMensajeId");
   }

   static void Empresa( long id, string correo, params string[] destinatarios )
   {
      Sql("INSERT INTO Empresa VALUES ($1, $2)", id, correo);
      // The first recipient's key has no suffix and later ones get _2, _3, and so on. Three
      // recipients therefore give EMAIL_DESTINATARIO_AVISOS, EMAIL_DESTINATARIO_AVISOS_2 and
      // EMAIL_DESTINATARIO_AVISOS_3.
      for (int i = 0; i < destinatarios.Length; i++)
         Sql("INSERT INTO EmpresaParametro VALUES ($1, $2, $3)", id, "EMAIL_DESTINATARIO_AVISOS" + (i == 0 ? "" : "_" + (i + 1)), destinatarios[i]);
   }

   static void Factura( long empresa, DateOnly fecha, long id, string estado, bool firmada, string finInterfase = null )
   {
      // A signed invoice gets the current time in the last column, and an unsigned one gets null.
      Sql("INSERT INTO FEFactura VALUES ($1, $2, $3, $4, 0, $5, $6)", empresa, fecha, id, finInterfase, estado, firmada ? DateTime.Now : null);
   }

   static void Sql( string sql, params object[] values )
   {
      using NpgsqlConnection connection = new NpgsqlConnection(Connection);
      connection.Open();
      using NpgsqlCommand command = new NpgsqlCommand(sql, connection);
      foreach (object value in values)
         command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
      command.ExecuteNonQuery();
   }

   /// <summary>Each row's values, joined by a space.</summary>
   static List<string> Rows( string sql )
   {
      using NpgsqlConnection connection = new NpgsqlConnection(Connection);
      connection.Open();
      using NpgsqlDataReader reader = new NpgsqlCommand(sql, connection).ExecuteReader();
      List<string> rows = new List<string>();
      // A NULL value prints as an empty string, so row 7 reads "1 7" followed by four spaces.
      while (reader.Read())
         rows.Add(string.Join(" ", Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetValue(i).ToString())));
      return rows;
   }
}
