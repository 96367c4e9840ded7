/*
 * Scans every company for invoices dated today that are in error and not yet marked "E", marks
 * each one "E", and saves mail records that describe them. An outer cursor over companies drives
 * the work. For each company, three selects run in turn: invoices in state 'BE', invoices in state
 * 'BS', and invoices with no signature timestamp. Each row adds a body line and a subject to two
 * parallel collections, and an update then writes the mark. A parameter decides whether the lines
 * merge into one message, and each message is saved as a mail record for the first recipient and
 * for up to two more. The helper class supplies the SQL, the parameter mapping and the row
 * decoding behind the seven cursors, and initialize must build its buffers before executePrivate
 * runs.
 */
using System;
using System.Collections;
using System.Threading;
using GeneXus.Application;
using GeneXus.Configuration;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
namespace GeneXus.Programs {
   /// <summary>
   /// The procedure keeps the current row of each cursor in plain fields, with A fields for columns
   /// and n fields for null flags, and keeps the rest of its working state in AV fields that are
   /// shared across the per-company loop.
   /// </summary>
   public class acontrolfacturaserror : GXProcedure
   {
      /// <summary>
      /// Command-line entry point: it returns 0 when the run completes and 1 when an exception
      /// escapes, after logging the exception and printing it to the console.
      /// </summary>
      public static int Main( string [] args )
      {
         try
         {
            ArrayList parms = new ArrayList();
            foreach (string arg in args)
            {
               // The prefix "\config:" is eight characters long, so the rest of the argument
               // becomes the configuration file name; for example, "\config:app.config" yields
               // "app.config".
               if (arg.StartsWith(@"\config:"))
                  Config.ConfigFileName = arg.Substring(8);
               else
                  parms.Add(arg);
            }
            args = (string[]) parms.ToArray(typeof(string));
            new acontrolfacturaserror().execute();
            return 0;
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            Console.WriteLine( e.ToString() );
            return 1 ;
         }
      }

      public void executeCmdLine( string[] args )
      {
         execute();
      }

      /// <summary>
      /// A standalone instance owns a fresh context and loads its data stores itself, and IsMain is
      /// set so that cleanup closes the connections at the end of the run.
      /// </summary>
      public acontrolfacturaserror( )
      {
         context = new GxContext();
         DataStoreUtil.LoadDataStores( context);
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
         context.SetDefaultTheme("Classic");
      }

      /// <summary>
      /// When called from another program, the caller's context is shared and IsMain stays false,
      /// so cleanup commits but leaves the caller's connections open.
      /// </summary>
      public acontrolfacturaserror( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }

      /// <summary>
      /// Runs synchronously, and initialize must come first because executePrivate reads the
      /// buffers, the provider and today's date that initialize creates.
      /// </summary>
      public void execute( )
      {
         initialize();
         executePrivate();
      }

      /// <summary>
      /// Runs the procedure in the background on a separate instance that has its own context,
      /// seeded from this context's submit configuration and initialized before it is queued.
      /// </summary>
      public void executeSubmit( )
      {
         acontrolfacturaserror objacontrolfacturaserror;
         objacontrolfacturaserror = new acontrolfacturaserror();
         objacontrolfacturaserror.context.SetSubmitInitialConfig(context);
         objacontrolfacturaserror.initialize();
         // The pool thread runs executePrivateCatch on the new instance passed as state, not on
         // this one.
         ThreadPool.QueueUserWorkItem( new WaitCallback(executePrivateCatch), objacontrolfacturaserror);
      }

      /// <summary>
      /// Background runs have no caller to receive an exception, so any failure is logged and
      /// printed here and the thread ends quietly.
      /// </summary>
      void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((acontrolfacturaserror)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            Console.WriteLine(e.ToString());
         }
      }

      /// <summary>
      /// The company cursor stays open across the whole body, and it advances only after that
      /// company's invoices are marked and its mail records are saved.
      /// </summary>
      void executePrivate( )
      {
         new prcdebugfile(context ).execute(  AV29Pgmname,  "antes de empresa") ;
         /* Using cursor P006U2 */
         pr_default.execute(0);
         // The loop reads one row per pass from the one-element buffers and stops when the cursor
         // status becomes 101.
         while ( (pr_default.getStatus(0) != 101) )
         {
            A1EmpresaId = P006U2_A1EmpresaId[0];
            A174EmpresaCorreo = P006U2_A174EmpresaCorreo[0];
            new prcdebugfile(context ).execute(  AV29Pgmname,  "En empresa") ;
            // The collections are reset for each company, so messages never carry over from one
            // company to the next.
            AV18mensaje = new GxSimpleCollection();
            AV10asunto = new GxSimpleCollection();
            /* Using cursor P006U3 */
            pr_default.execute(1, new Object[] {A1EmpresaId, Gx_date});
            while ( (pr_default.getStatus(1) != 101) )
            {
               A344FEFinInterfase = P006U3_A344FEFinInterfase[0];
               n344FEFinInterfase = P006U3_n344FEFinInterfase[0];
               A310FEFacturaEsExterna = P006U3_A310FEFacturaEsExterna[0];
               n310FEFacturaEsExterna = P006U3_n310FEFacturaEsExterna[0];
               A103FECabEstadoFactura = P006U3_A103FECabEstadoFactura[0];
               n103FECabEstadoFactura = P006U3_n103FECabEstadoFactura[0];
               A102FECabTmstFirma = P006U3_A102FECabTmstFirma[0];
               n102FECabTmstFirma = P006U3_n102FECabTmstFirma[0];
               A3FECabId = P006U3_A3FECabId[0];
               A2FEFechaAlta = P006U3_A2FEFechaAlta[0];
               // The body line trims the id, while the subject below keeps the untrimmed Str
               // output, which is padded to 15 characters; for example, id 42 appears as "42" in
               // the body but is left-padded with spaces in the subject.
               AV18mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " DGI RECHAZO COMPROBANTE ", 0);
               AV10asunto.Add("ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " DGI RECHAZO COMPROBANTE ", 0);
               // Setting the mark to "E" and clearing its null flag makes the update store the
               // literal "E". The selects filter out "E", so rows written this way are not picked
               // up again by them.
               A344FEFinInterfase = "E";
               n344FEFinInterfase = false;
               /* Using cursor P006U4 */
               pr_default.execute(2, new Object[] {n344FEFinInterfase, A344FEFinInterfase, A1EmpresaId, A2FEFechaAlta, A3FECabId});
               pr_default.close(2);
               // Tells the cache layer that FEFactura changed, so cached reads of that table are
               // not reused after the update.
               dsDefault.SmartCacheProvider.SetUpdated("FEFactura");
               pr_default.readNext(1);
            }
            pr_default.close(1);
            /* Using cursor P006U5 */
            pr_default.execute(3, new Object[] {A1EmpresaId, Gx_date});
            while ( (pr_default.getStatus(3) != 101) )
            {
               A344FEFinInterfase = P006U5_A344FEFinInterfase[0];
               n344FEFinInterfase = P006U5_n344FEFinInterfase[0];
               A310FEFacturaEsExterna = P006U5_A310FEFacturaEsExterna[0];
               n310FEFacturaEsExterna = P006U5_n310FEFacturaEsExterna[0];
               A103FECabEstadoFactura = P006U5_A103FECabEstadoFactura[0];
               n103FECabEstadoFactura = P006U5_n103FECabEstadoFactura[0];
               A102FECabTmstFirma = P006U5_A102FECabTmstFirma[0];
               n102FECabTmstFirma = P006U5_n102FECabTmstFirma[0];
               A3FECabId = P006U5_A3FECabId[0];
               A2FEFechaAlta = P006U5_A2FEFechaAlta[0];
               AV18mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " SE RECHAZO SOBRE POR PARTE DE DGI  ", 0);
               AV10asunto.Add("ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " SE RECHAZO SOBRE POR PARTE DE DGI  ", 0);
               A344FEFinInterfase = "E";
               n344FEFinInterfase = false;
               /* Using cursor P006U6 */
               pr_default.execute(4, new Object[] {n344FEFinInterfase, A344FEFinInterfase, A1EmpresaId, A2FEFechaAlta, A3FECabId});
               pr_default.close(4);
               dsDefault.SmartCacheProvider.SetUpdated("FEFactura");
               pr_default.readNext(3);
            }
            pr_default.close(3);
            /* Using cursor P006U7 */
            pr_default.execute(5, new Object[] {A1EmpresaId, Gx_date});
            while ( (pr_default.getStatus(5) != 101) )
            {
               A344FEFinInterfase = P006U7_A344FEFinInterfase[0];
               n344FEFinInterfase = P006U7_n344FEFinInterfase[0];
               A310FEFacturaEsExterna = P006U7_A310FEFacturaEsExterna[0];
               n310FEFacturaEsExterna = P006U7_n310FEFacturaEsExterna[0];
               A103FECabEstadoFactura = P006U7_A103FECabEstadoFactura[0];
               n103FECabEstadoFactura = P006U7_n103FECabEstadoFactura[0];
               A102FECabTmstFirma = P006U7_A102FECabTmstFirma[0];
               n102FECabTmstFirma = P006U7_n102FECabTmstFirma[0];
               A3FECabId = P006U7_A3FECabId[0];
               A2FEFechaAlta = P006U7_A2FEFechaAlta[0];
               AV18mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " SE GENERO ERROR AL FIRMAR ", 0);
               AV10asunto.Add("ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " SE GENERO ERROR AL FIRMAR ", 0);
               A344FEFinInterfase = "E";
               n344FEFinInterfase = false;
               /* Using cursor P006U8 */
               pr_default.execute(6, new Object[] {n344FEFinInterfase, A344FEFinInterfase, A1EmpresaId, A2FEFechaAlta, A3FECabId});
               pr_default.close(6);
               dsDefault.SmartCacheProvider.SetUpdated("FEFactura");
               pr_default.readNext(5);
            }
            pr_default.close(5);
            // The company's own address, captured from the outer cursor row, becomes the sender of
            // every mail record for this company.
            AV16EmpresaCorreo = A174EmpresaCorreo;
            new prcdebugfile(context ).execute(  AV29Pgmname,  "Recorriendo") ;
            // These three lookups fetch the recipient addresses from per-company parameters. Only
            // the second and third addresses are checked for blanks before a record is saved.
            new prcgetempresaparm(context ).execute( A1EmpresaId,  "EMAIL_DESTINATARIO_AVISOS", out  AV13destinatario) ;
            new prcgetempresaparm(context ).execute( A1EmpresaId,  "EMAIL_DESTINATARIO_AVISOS_2", out  AV14destinatario2) ;
            new prcgetempresaparm(context ).execute( A1EmpresaId,  "EMAIL_DESTINATARIO_AVISOS_3", out  AV15destinatario3) ;
            new prcgetparm(context ).execute(  "UNICOMAIL", out  AV21ParametroValor) ;
            // The global parameter text is parsed with "." as the decimal separator and cast to
            // short, and only the value 1 switches on single-message mode.
            AV26unicoMail = (short)(NumberUtil.Val( AV21ParametroValor, "."));
            // In single-message mode, three collected lines become one body with each line
            // followed by a newline. With zero lines, nothing changes and no mail is produced.
            if ( AV26unicoMail == 1 )
            {
               AV19mensajeConcatenado = "";
               if ( AV18mensaje.Count >= 1 )
               {
                  AV17i = 1;
                  while ( AV17i <= AV18mensaje.Count )
                  {
                     AV19mensajeConcatenado = AV19mensajeConcatenado + ((string)AV18mensaje.Item(AV17i)) + StringUtil.NewLine( );
                     AV17i = (short)(AV17i+1);
                  }
                  // The body collection is replaced by a single item, so the mail loop below runs
                  // exactly once for this company.
                  AV18mensaje = new GxSimpleCollection();
                  AV18mensaje.Add(AV19mensajeConcatenado, 0);
                  // A single original subject is kept as is. With more than one subject, they are
                  // replaced by one generic subject so that subject and body stay paired at index
                  // 1.
                  if ( AV10asunto.Count != 1 )
                  {
                     AV10asunto = new GxSimpleCollection();
                     AV10asunto.Add("Advertencias o Errores Varios - Facturación Electrónica", 0);
                  }
               }
            }
            // Collection items are read with a 1-based index, so AV17i runs from 1 up to Count
            // inclusive.
            AV17i = 1;
            while ( AV17i <= AV18mensaje.Count )
            {
               // Each pass builds a separate mail record, one for each recipient address that
               // applies.
               if ( AV18mensaje.Count >= 1 )
               {
                  AV9MailMensaje = new SdtMailMensaje(context);
                  AV9MailMensaje.gxTpr_Empresaid = A1EmpresaId;
                  // A fresh id is fetched for each record from this company's sequence, via the
                  // shared GXt_int1 out variable.
                  new prcgetnextmailmensajeid(context ).execute(  A1EmpresaId, out  GXt_int1) ;
                  AV9MailMensaje.gxTpr_Mailmensajeid = GXt_int1;
                  AV9MailMensaje.gxTpr_Mailmensajefrom = AV16EmpresaCorreo;
                  AV9MailMensaje.gxTpr_Mailmensajeto = AV13destinatario;
                  // The send and receive times are left at their minimum value, the direction is
                  // "S" and the processed flag is 0, so the record is created as not yet handled.
                  AV9MailMensaje.gxTpr_Mailmensajefechahoraenvio = DateTime.MinValue;
                  AV9MailMensaje.gxTpr_Mailmensajefechahorarecepcion = DateTime.MinValue;
                  AV9MailMensaje.gxTpr_Mailmensajeentradasalida = "S";
                  AV9MailMensaje.gxTpr_Mailmensajeprocesado = 0;
                  // The subject and body are copied only when both collections reach index i;
                  // otherwise, the record is saved without them.
                  if ( AV10asunto.Count >= AV17i && AV18mensaje.Count >= AV17i )
                  {
                     AV9MailMensaje.gxTpr_Mailmensajesubject = ((string)AV10asunto.Item(AV17i));
                     AV9MailMensaje.gxTpr_Mailmensajebodyhtml = ((string)AV18mensaje.Item(AV17i));
                  }
                  AV9MailMensaje.gxTpr_Mailmensajeuniqueid = "";
                  AV9MailMensaje.gxTpr_Mailmensajeerror = "";
                  // Each record is saved and then committed through the context before the next
                  // recipient's record is built.
                  AV9MailMensaje.Save();
                  context.CommitDataStores( "ControlFacturasError");
                  // A copy goes to the second recipient only when that address is not blank after
                  // trimming.
                  if ( StringUtil.StrCmp(StringUtil.Trim( AV14destinatario2), "") != 0 )
                  {
                     AV9MailMensaje = new SdtMailMensaje(context);
                     AV9MailMensaje.gxTpr_Empresaid = A1EmpresaId;
                     new prcgetnextmailmensajeid(context ).execute(  A1EmpresaId, out  GXt_int1) ;
                     AV9MailMensaje.gxTpr_Mailmensajeid = GXt_int1;
                     AV9MailMensaje.gxTpr_Mailmensajefrom = AV16EmpresaCorreo;
                     AV9MailMensaje.gxTpr_Mailmensajeto = AV14destinatario2;
                     AV9MailMensaje.gxTpr_Mailmensajefechahoraenvio = DateTime.MinValue;
                     AV9MailMensaje.gxTpr_Mailmensajefechahorarecepcion = DateTime.MinValue;
                     AV9MailMensaje.gxTpr_Mailmensajeentradasalida = "S";
                     AV9MailMensaje.gxTpr_Mailmensajeprocesado = 0;
                     if ( AV10asunto.Count >= AV17i && AV18mensaje.Count >= AV17i )
                     {
                        AV9MailMensaje.gxTpr_Mailmensajesubject = ((string)AV10asunto.Item(AV17i));
                        AV9MailMensaje.gxTpr_Mailmensajebodyhtml = ((string)AV18mensaje.Item(AV17i));
                     }
                     AV9MailMensaje.gxTpr_Mailmensajeuniqueid = "";
                     AV9MailMensaje.gxTpr_Mailmensajeerror = "";
                     AV9MailMensaje.Save();
                     context.CommitDataStores( "ControlFacturasError");
                  }
                  // The third recipient follows the same rule and gets the same subject and body
                  // as the first.
                  if ( StringUtil.StrCmp(StringUtil.Trim( AV15destinatario3), "") != 0 )
                  {
                     AV9MailMensaje = new SdtMailMensaje(context);
                     AV9MailMensaje.gxTpr_Empresaid = A1EmpresaId;
                     new prcgetnextmailmensajeid(context ).execute(  A1EmpresaId, out  GXt_int1) ;
                     AV9MailMensaje.gxTpr_Mailmensajeid = GXt_int1;
                     AV9MailMensaje.gxTpr_Mailmensajefrom = AV16EmpresaCorreo;
                     AV9MailMensaje.gxTpr_Mailmensajeto = AV15destinatario3;
                     AV9MailMensaje.gxTpr_Mailmensajefechahoraenvio = DateTime.MinValue;
                     AV9MailMensaje.gxTpr_Mailmensajefechahorarecepcion = DateTime.MinValue;
                     AV9MailMensaje.gxTpr_Mailmensajeentradasalida = "S";
                     AV9MailMensaje.gxTpr_Mailmensajeprocesado = 0;
                     if ( AV10asunto.Count >= AV17i && AV18mensaje.Count >= AV17i )
                     {
                        AV9MailMensaje.gxTpr_Mailmensajesubject = ((string)AV10asunto.Item(AV17i));
                        AV9MailMensaje.gxTpr_Mailmensajebodyhtml = ((string)AV18mensaje.Item(AV17i));
                     }
                     AV9MailMensaje.gxTpr_Mailmensajeuniqueid = "";
                     AV9MailMensaje.gxTpr_Mailmensajeerror = "";
                     AV9MailMensaje.Save();
                     context.CommitDataStores( "ControlFacturasError");
                  }
               }
               AV17i = (short)(AV17i+1);
            }
            // Advances to the next company only after all of this company's mail records are
            // saved.
            pr_default.readNext(0);
         }
         pr_default.close(0);
         new prcdebugfile(context ).execute(  AV29Pgmname,  "fin empresa") ;
         cleanup();
      }

      /// <summary>
      /// Commits any pending work, closes the connections only for standalone runs, and then ends
      /// the procedure.
      /// </summary>
      public void cleanup( )
      {
         context.CommitDataStores("ControlFacturasError");
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      /// <summary>
      /// Allocates the one-element buffers and registers them with the provider in cursor order,
      /// then sets today's date and the program name that the debug calls use.
      /// </summary>
      public override void initialize( )
      {
         AV29Pgmname = "";
         // Each buffer holds only one element because the cursors deliver one row at a time, and
         // executePrivate copies element 0 into the row fields after each fetch.
         P006U2_A1EmpresaId = new long[1] ;
         P006U2_A174EmpresaCorreo = new string[] {""} ;
         A174EmpresaCorreo = "";
         AV18mensaje = new GxSimpleCollection();
         AV10asunto = new GxSimpleCollection();
         Gx_date = DateTime.MinValue;
         P006U3_A1EmpresaId = new long[1] ;
         P006U3_A344FEFinInterfase = new string[] {""} ;
         P006U3_n344FEFinInterfase = new bool[] {false} ;
         P006U3_A310FEFacturaEsExterna = new short[1] ;
         P006U3_n310FEFacturaEsExterna = new bool[] {false} ;
         P006U3_A103FECabEstadoFactura = new string[] {""} ;
         P006U3_n103FECabEstadoFactura = new bool[] {false} ;
         P006U3_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
         P006U3_n102FECabTmstFirma = new bool[] {false} ;
         P006U3_A3FECabId = new long[1] ;
         P006U3_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
         A344FEFinInterfase = "";
         A103FECabEstadoFactura = "";
         A102FECabTmstFirma = DateTime.MinValue;
         A2FEFechaAlta = DateTime.MinValue;
         P006U5_A1EmpresaId = new long[1] ;
         P006U5_A344FEFinInterfase = new string[] {""} ;
         P006U5_n344FEFinInterfase = new bool[] {false} ;
         P006U5_A310FEFacturaEsExterna = new short[1] ;
         P006U5_n310FEFacturaEsExterna = new bool[] {false} ;
         P006U5_A103FECabEstadoFactura = new string[] {""} ;
         P006U5_n103FECabEstadoFactura = new bool[] {false} ;
         P006U5_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
         P006U5_n102FECabTmstFirma = new bool[] {false} ;
         P006U5_A3FECabId = new long[1] ;
         P006U5_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
         P006U7_A1EmpresaId = new long[1] ;
         P006U7_A344FEFinInterfase = new string[] {""} ;
         P006U7_n344FEFinInterfase = new bool[] {false} ;
         P006U7_A310FEFacturaEsExterna = new short[1] ;
         P006U7_n310FEFacturaEsExterna = new bool[] {false} ;
         P006U7_A103FECabEstadoFactura = new string[] {""} ;
         P006U7_n103FECabEstadoFactura = new bool[] {false} ;
         P006U7_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
         P006U7_n102FECabTmstFirma = new bool[] {false} ;
         P006U7_A3FECabId = new long[1] ;
         P006U7_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
         AV16EmpresaCorreo = "";
         AV13destinatario = "";
         AV14destinatario2 = "";
         AV15destinatario3 = "";
         AV21ParametroValor = "";
         AV19mensajeConcatenado = "";
         AV9MailMensaje = new SdtMailMensaje(context);
         // The outer array index matches the cursor number. The update cursors 2, 4 and 6 return
         // no rows, so they get empty buffer lists.
         pr_default = new DataStoreProvider(context, new acontrolfacturaserror__default(),
            new Object[][] {
                new Object[] {
               P006U2_A1EmpresaId, P006U2_A174EmpresaCorreo
               }
               , new Object[] {
               P006U3_A1EmpresaId, P006U3_A344FEFinInterfase, P006U3_n344FEFinInterfase, P006U3_A310FEFacturaEsExterna, P006U3_n310FEFacturaEsExterna, P006U3_A103FECabEstadoFactura, P006U3_n103FECabEstadoFactura, P006U3_A102FECabTmstFirma, P006U3_n102FECabTmstFirma, P006U3_A3FECabId,
               P006U3_A2FEFechaAlta
               }
               , new Object[] {
               }
               , new Object[] {
               P006U5_A1EmpresaId, P006U5_A344FEFinInterfase, P006U5_n344FEFinInterfase, P006U5_A310FEFacturaEsExterna, P006U5_n310FEFacturaEsExterna, P006U5_A103FECabEstadoFactura, P006U5_n103FECabEstadoFactura, P006U5_A102FECabTmstFirma, P006U5_n102FECabTmstFirma, P006U5_A3FECabId,
               P006U5_A2FEFechaAlta
               }
               , new Object[] {
               }
               , new Object[] {
               P006U7_A1EmpresaId, P006U7_A344FEFinInterfase, P006U7_n344FEFinInterfase, P006U7_A310FEFacturaEsExterna, P006U7_n310FEFacturaEsExterna, P006U7_A103FECabEstadoFactura, P006U7_n103FECabEstadoFactura, P006U7_A102FECabTmstFirma, P006U7_n102FECabTmstFirma, P006U7_A3FECabId,
               P006U7_A2FEFechaAlta
               }
               , new Object[] {
               }
            }
         );
         // Today's date is read once per run, so every company's selects use the same date even if
         // the run crosses midnight.
         Gx_date = DateTimeUtil.Today( context);
         /* GeneXus formulas. */
         AV29Pgmname = "AControlFacturasError";
         context.Gx_err = 0;
      }

      /// <summary>
      /// Working fields: A fields hold the current row's columns, AV fields hold variables, and
      /// GXt_int1 receives the mail id from the out parameter.
      /// </summary>
      private short A310FEFacturaEsExterna ;
      private short AV26unicoMail ;
      private short AV17i ;
      private long A1EmpresaId ;
      private long A3FECabId ;
      private long GXt_int1 ;
      private string AV29Pgmname ;
      private string A344FEFinInterfase ;
      private string A103FECabEstadoFactura ;
      private DateTime A102FECabTmstFirma ;
      private DateTime Gx_date ;
      private DateTime A2FEFechaAlta ;
      /// <summary>
      /// Null flags that travel with the matching A fields. When a flag is true, the value is read
      /// as empty or minimum and is written as SQL null.
      /// </summary>
      private bool n344FEFinInterfase ;
      private bool n310FEFacturaEsExterna ;
      private bool n103FECabEstadoFactura ;
      private bool n102FECabTmstFirma ;
      private string A174EmpresaCorreo ;
      private string AV16EmpresaCorreo ;
      private string AV13destinatario ;
      private string AV14destinatario2 ;
      private string AV15destinatario3 ;
      private string AV21ParametroValor ;
      private string AV19mensajeConcatenado ;
      /// <summary>
      /// The default data store is used only to flag FEFactura as updated for the cache, while the
      /// provider below runs all seven cursors.
      /// </summary>
      private IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
      /// <summary>
      /// The buffers are named by the select that fills them and are shared between the provider
      /// and executePrivate.
      /// </summary>
      private long[] P006U2_A1EmpresaId ;
      private string[] P006U2_A174EmpresaCorreo ;
      private long[] P006U3_A1EmpresaId ;
      private string[] P006U3_A344FEFinInterfase ;
      private bool[] P006U3_n344FEFinInterfase ;
      private short[] P006U3_A310FEFacturaEsExterna ;
      private bool[] P006U3_n310FEFacturaEsExterna ;
      private string[] P006U3_A103FECabEstadoFactura ;
      private bool[] P006U3_n103FECabEstadoFactura ;
      private DateTime[] P006U3_A102FECabTmstFirma ;
      private bool[] P006U3_n102FECabTmstFirma ;
      private long[] P006U3_A3FECabId ;
      private DateTime[] P006U3_A2FEFechaAlta ;
      private long[] P006U5_A1EmpresaId ;
      private string[] P006U5_A344FEFinInterfase ;
      private bool[] P006U5_n344FEFinInterfase ;
      private short[] P006U5_A310FEFacturaEsExterna ;
      private bool[] P006U5_n310FEFacturaEsExterna ;
      private string[] P006U5_A103FECabEstadoFactura ;
      private bool[] P006U5_n103FECabEstadoFactura ;
      private DateTime[] P006U5_A102FECabTmstFirma ;
      private bool[] P006U5_n102FECabTmstFirma ;
      private long[] P006U5_A3FECabId ;
      private DateTime[] P006U5_A2FEFechaAlta ;
      private long[] P006U7_A1EmpresaId ;
      private string[] P006U7_A344FEFinInterfase ;
      private bool[] P006U7_n344FEFinInterfase ;
      private short[] P006U7_A310FEFacturaEsExterna ;
      private bool[] P006U7_n310FEFacturaEsExterna ;
      private string[] P006U7_A103FECabEstadoFactura ;
      private bool[] P006U7_n103FECabEstadoFactura ;
      private DateTime[] P006U7_A102FECabTmstFirma ;
      private bool[] P006U7_n102FECabTmstFirma ;
      private long[] P006U7_A3FECabId ;
      private DateTime[] P006U7_A2FEFechaAlta ;
      /// <summary>
      /// Subjects and bodies are kept in parallel, so item i of each belongs to the same invoice or
      /// to the merged message.
      /// </summary>
      [ObjectCollection(ItemType=typeof( string ))]
      private IGxCollection AV18mensaje ;
      [ObjectCollection(ItemType=typeof( string ))]
      private IGxCollection AV10asunto ;
      private SdtMailMensaje AV9MailMensaje ;
   }

   /// <summary>
   /// The cursors of acontrolfacturaserror, numbered as it runs them.
   /// </summary>
   public class acontrolfacturaserror__default : IDataStoreHelper
   {
      // Today's invoices of a company that are not yet marked "E".
      private const string FEFacturaDelDia = "SELECT EmpresaId, FEFinInterfase, FEFacturaEsExterna, FECabEstadoFactura, FECabTmstFirma, FECabId, FEFechaAlta FROM FEFactura WHERE EmpresaId = $1 AND FEFechaAlta = $2 AND (FEFinInterfase IS NULL OR FEFinInterfase <> 'E')";

      /// <summary>
      /// The cursor number picks the SQL text: 0 selects companies by id, 1, 3 and 5 select today's
      /// invoices with an added filter, and any other number gets the update.
      /// </summary>
      public string getSql( int cursor )
      {
         switch ( cursor )
         {
            case 0 :
               return "SELECT EmpresaId, EmpresaCorreo FROM Empresa ORDER BY EmpresaId";
            case 1 :
               // Ordering by FECabId makes the messages follow invoice id order within each pass.
               return FEFacturaDelDia + " AND FECabEstadoFactura = 'BE' ORDER BY FECabId";
            case 3 :
               return FEFacturaDelDia + " AND FECabEstadoFactura = 'BS' ORDER BY FECabId";
            case 5 :
               return FEFacturaDelDia + " AND FECabTmstFirma IS NULL ORDER BY FECabId";
            default :
               // This update serves cursors 2, 4 and 6 and sets the mark on a single invoice,
               // identified by company, date and id.
               return "UPDATE FEFactura SET FEFinInterfase = $1 WHERE EmpresaId = $2 AND FEFechaAlta = $3 AND FECabId = $4";
         }
      }

      public Object[] getParameters( int cursor, Object[] parms )
      {
         // Update cursors receive five values and drop the null flag. For example, {false, "E", 7,
         // today, 42} becomes {"E", 7, today, 42}, while a true flag sends null for the first
         // parameter.
         if ( cursor == 2 || cursor == 4 || cursor == 6 )
         {
            // The update writes a null FEFinInterfase when its null flag is set.
            return new Object[] {((bool)parms[0]) ? null : parms[1], parms[2], parms[3], parms[4]};
         }
         // Select cursors already pass their values in placeholder order: company id, then date.
         return parms;
      }

      /// <summary>
      /// Copies one fetched row into the buffers registered for the cursor, setting each value and
      /// its null flag side by side. For a null column, Convert.ToString yields an empty string, a
      /// null short becomes 0, and a null timestamp becomes the minimum DateTime.
      /// </summary>
      public void getResults( int cursor, Object[] row, Object[] buf )
      {
         ((long[]) buf[0])[0] = (long)row[0];
         ((string[]) buf[1])[0] = Convert.ToString(row[1]);
         // The company cursor registers only two buffers, id and email, so the method returns
         // before touching the invoice columns. The invoice date arrives as a DateOnly and is
         // stored at midnight.
         if ( cursor == 0 )
         {
            return;
         }
         ((bool[]) buf[2])[0] = (row[1] is DBNull);
         ((short[]) buf[3])[0] = ((row[2] is DBNull) ? (short)0 : (short)row[2]);
         ((bool[]) buf[4])[0] = (row[2] is DBNull);
         ((string[]) buf[5])[0] = Convert.ToString(row[3]);
         ((bool[]) buf[6])[0] = (row[3] is DBNull);
         ((DateTime[]) buf[7])[0] = ((row[4] is DBNull) ? DateTime.MinValue : (DateTime)row[4]);
         ((bool[]) buf[8])[0] = (row[4] is DBNull);
         ((long[]) buf[9])[0] = (long)row[5];
         ((DateTime[]) buf[10])[0] = ((DateOnly)row[6]).ToDateTime(TimeOnly.MinValue);
      }
   }

}
