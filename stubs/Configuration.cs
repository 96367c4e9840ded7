// Stand-in for the runtime's configuration.
using System;
using System.IO;
namespace GeneXus.Configuration
{
   public static class Config
   {
      /// <summary>The configuration file: by default client.exe.config in the program's folder.</summary>
      public static string ConfigFileName = Path.Combine(AppContext.BaseDirectory, "client.exe.config");
   }
}
