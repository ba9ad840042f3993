// Stand-in for the DMX controller (the lighting desk that drives Studio DMX): it serves the licence
// mode (always limited), the patch file named on its command line, and the levels typed on its
// standard input, over the frame protocol that SocketClient speaks (kind byte, 4-byte big-endian
// length, payload).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DmxServer
{
    public class Serveur
    {
        readonly TcpListener ecoute;
        readonly string fichierPatch;
        readonly List<NetworkStream> clients = new List<NetworkStream>();
        readonly Dictionary<int, byte[]> univers = new Dictionary<int, byte[]>();

        public Serveur(int port, string fichierPatch)
        {
            ecoute = new TcpListener(IPAddress.Loopback, port);
            this.fichierPatch = fichierPatch;
        }

        public int Port { get { return ((IPEndPoint)ecoute.LocalEndpoint).Port; } }

        public void Demarrer()
        {
            ecoute.Start();
            new Thread(Accepter) { IsBackground = true }.Start();
        }

        public void Arreter()
        {
            ecoute.Stop();
            lock (clients)
            {
                foreach (NetworkStream c in clients) c.Close();
                clients.Clear();
            }
        }

        void Accepter()
        {
            try
            {
                while (true)
                {
                    TcpClient tcp = ecoute.AcceptTcpClient();
                    NetworkStream flux = tcp.GetStream();
                    lock (clients) clients.Add(flux);
                    Envoyer(flux, 'L', new byte[] { 0 });
                    new Thread(() => Lire(flux)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }
        }

        void Lire(NetworkStream flux)
        {
            try
            {
                byte[] entete = new byte[5];
                while (LireTout(flux, entete))
                {
                    int longueur = (entete[1] << 24) | (entete[2] << 16) | (entete[3] << 8) | entete[4];
                    if (!LireTout(flux, new byte[longueur])) break;
                    if (entete[0] == 'P')
                        Envoyer(flux, 'P', File.ReadAllBytes(fichierPatch));
                }
            }
            catch (Exception) { }
            lock (clients) clients.Remove(flux);
        }

        static bool LireTout(NetworkStream flux, byte[] tampon)
        {
            int lu = 0;
            while (lu < tampon.Length)
            {
                int n = flux.Read(tampon, lu, tampon.Length - lu);
                if (n <= 0) return false;
                lu += n;
            }
            return true;
        }

        static void Envoyer(NetworkStream flux, char type, byte[] donnees)
        {
            byte[] trame = new byte[5 + donnees.Length];
            trame[0] = (byte)type;
            trame[1] = (byte)(donnees.Length >> 24);
            trame[2] = (byte)(donnees.Length >> 16);
            trame[3] = (byte)(donnees.Length >> 8);
            trame[4] = (byte)donnees.Length;
            Array.Copy(donnees, 0, trame, 5, donnees.Length);
            lock (flux) flux.Write(trame, 0, trame.Length);
        }

        // canal de 1 a 512, comme sur la console
        public void ModifierNiveau(int u, int canal, int niveau)
        {
            byte[] niveaux;
            if (!univers.TryGetValue(u, out niveaux)) univers[u] = niveaux = new byte[512];
            niveaux[canal - 1] = (byte)niveau;
            byte[] donnees = new byte[513];
            donnees[0] = (byte)u;
            Array.Copy(niveaux, 0, donnees, 1, 512);
            lock (clients)
            {
                foreach (NetworkStream c in clients.ToArray())
                {
                    try { Envoyer(c, 'D', donnees); }
                    catch (Exception) { clients.Remove(c); }
                }
            }
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: DmxServer.exe <port> <patch.xml>");
                return;
            }
            Serveur s = new Serveur(int.Parse(args[0]), args[1]);
            s.Demarrer();
            Console.WriteLine("DMX controller stand-in on 127.0.0.1:" + s.Port + "; type: universe channel level");
            string ligne;
            while ((ligne = Console.ReadLine()) != null)
            {
                string[] mots = ligne.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                int u, canal, niveau;
                if (mots.Length == 3 && int.TryParse(mots[0], out u) && int.TryParse(mots[1], out canal)
                    && int.TryParse(mots[2], out niveau) && canal >= 1 && canal <= 512 && niveau >= 0 && niveau <= 255)
                    s.ModifierNiveau(u, canal, niveau);
                else
                    Console.WriteLine("? universe channel(1-512) level(0-255)");
            }
            s.Arreter();
        }
    }
}
