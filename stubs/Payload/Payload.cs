// Stand-in package payload: writes its arguments to PayloadArgs.txt in its working folder and
// exits with 0.
using System.IO;

static class Payload
{
    static int Main(string[] args)
    {
        File.WriteAllText("PayloadArgs.txt", string.Join(" ", args));
        return 0;
    }
}
