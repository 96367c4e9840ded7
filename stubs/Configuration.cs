// Stand-in for the runtime's configuration, and for its namespaces that the program imports and does not use.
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

// Another assembly sees a namespace only through a type in it.
namespace GeneXus.Cryptography
{
   internal static class Imported
   {
   }
}

namespace GeneXus.Reorg
{
   internal static class Imported
   {
   }
}
