// Le demarrage : ce que fait Unity en chargeant la scene principale, puis la boucle des frames.
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Demarrage.Construire(args);
        Host.Run();
    }
}
