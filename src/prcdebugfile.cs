using System;
using System.IO;
using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs {
   /// <summary>
   /// Appends a line with the time, the program name and the text to the program's debug file
   /// (the program name and ".log", in the working directory).
   /// </summary>
   public class prcdebugfile : GXProcedure
   {
      public prcdebugfile( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( string aP0_Pgmname ,
                           string aP1_Texto )
      {
         this.AV8Pgmname = aP0_Pgmname;
         this.AV9Texto = aP1_Texto;
         initialize();
         executePrivate();
      }

      void executePrivate( )
      {
         // A run started by executeSubmit may write while another run does.
         lock ( DebugFileLock )
         {
            File.AppendAllText(AV8Pgmname + ".log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + AV8Pgmname + " " + AV9Texto + Environment.NewLine);
         }
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
      }

      private static readonly object DebugFileLock = new object();
      private string AV8Pgmname ;
      private string AV9Texto ;
   }

}
