// Stand-in for KnockUtilities.exe, the mail filter's utilities program, which this code base doesn't
// hold: LoggingInfo's Tools > Knock Utilities starts it from the install folder. It only says that
// it was started, and where.
using System;

class KnockUtilities
{
    static void Main()
    {
        Console.WriteLine("KnockUtilities stand-in started in " + Environment.CurrentDirectory);
    }
}
