/*
 * Links the scene to the DMX controller over TCP. A background thread connects, reads framed
 * messages and posts them to a locked queue. Update then drains that queue on the main thread and
 * applies each frame to shared state: levels go into bufferTotal, patch names go to PatchManager,
 * and the licence mode goes into the static limited. The reader also queues its own 'C' and 'F'
 * frames to report a connection or its loss, and it reconnects after delaiReconnexion seconds. A
 * blocked read ends when OnDestroy or OnApplicationQuit closes the socket.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;

// Liaison TCP avec le controleur DMX. Une trame : un octet de type, la longueur (4 octets big-endian), les donnees.
// 'P' : demande de patch (vers le controleur) / patch XML LPPatch (du controleur)
// 'D' : un octet d'univers puis ses 512 niveaux ; 'L' : mode de licence (0 limite, 1 complet, 2 ultimate)
public class SocketClient : MonoBehaviour
{
    // <= 0 : mode limite
    public static int limited = 0;

    public static class Limit
    {
        public static int nbProj = 20;
        public static int nbCanaux = 256;
        public static int nbObjet = 30;
    }

    public string hote = "127.0.0.1";
    public int port = 5120;
    public float delaiReconnexion = 3f;
    /// <summary>
    /// Four universes of 512 channels, so 2048 slots. bufferTotal is sized from this in Start, so
    /// changing it later does not resize the buffer.
    /// </summary>
    public int nbCanaux = 4 * 512;
    /// <summary>
    /// Flat level array indexed as universe*512 + channel-1. Only 'D' frames write it, and only on
    /// the main thread.
    /// </summary>
    public byte[] bufferTotal;
    public bool PatchOK = false;
    public bool connecte = false;
    /// <summary>
    /// Set after the first loss report, so repeated failed attempts while disconnected log nothing
    /// new.
    /// </summary>
    private bool dejaTente = false;
    public PatchManager patchManager;
    public SplashScreenManager splashScreen;

    /// <summary>
    /// One queued message. donnees is null for the 'C' and 'F' frames that the reader creates
    /// itself.
    /// </summary>
    struct Trame
    {
        public char type;
        public byte[] donnees;
    }

    private readonly Queue<Trame> fileTrames = new Queue<Trame>();
    /// <summary>
    /// Guards tcp and flux, so Envoyer never writes while Fermer or the reader is swapping or
    /// clearing the stream.
    /// </summary>
    private readonly object verrouEcriture = new object();
    private Thread lecteur;
    /// <summary>
    /// volatile, so the reader thread sees a stop request set on the main thread.
    /// </summary>
    private volatile bool arret = false;
    private TcpClient tcp;
    private NetworkStream flux;

    void Start()
    {
        //limite tant que le controleur n'a pas dit le mode
        limited = 0;
        bufferTotal = new byte[nbCanaux];
        if (patchManager == null)
        {
            patchManager = GetComponent<PatchManager>();
        }
        if (splashScreen == null)
        {
            splashScreen = FindObjectOfType<SplashScreenManager>();
        }
        // IsBackground lets the process exit even while the thread is blocked in Connect or Read.
        lecteur = new Thread(Boucle);
        lecteur.IsBackground = true;
        lecteur.Start();
        if (splashScreen != null)
        {
            splashScreen.Mode3D(limited);
        }
    }

    // fil de lecture : connexion, lecture des trames, reconnexion apres quelques secondes
    void Boucle()
    {
        // Each pass is one connection attempt. After it fails or drops, the pause below runs
        // before the next attempt.
        while (!arret)
        {
            TcpClient c = null;
            try
            {
                c = new TcpClient();
                c.Connect(hote, port);
                c.NoDelay = true;
                // The stream is published under the write lock only once connected, so Envoyer
                // sees either no stream or a connected one.
                lock (verrouEcriture)
                {
                    tcp = c;
                    flux = c.GetStream();
                }
                Empiler('C', null);
                // Asks for the patch as soon as the link is up. Because 'C' is queued first, the
                // connection report is applied before the patch reply.
                EnvoiDemandePatchCible();
                while (!arret)
                {
                    byte[] entete = Lire(5);
                    // Big-endian length: header bytes 0,0,2,1 give (2<<8)|1 = 513, so 513 payload
                    // bytes are read next.
                    int longueur = (entete[1] << 24) | (entete[2] << 16) | (entete[3] << 8) | entete[4];
                    // The type byte is queued as it is; Appliquer ignores types it does not
                    // handle.
                    Empiler((char)entete[0], Lire(longueur));
                }
            }
            catch (Exception)
            {
                // Any error lands here, including the IOException from Lire when the peer closes.
                // The socket is closed and the shared fields are cleared.
                if (c != null)
                {
                    c.Close();
                }
                Fermer();
                // A stop request also ends up here, because Fermer closes the stream under a
                // blocked Read. No loss is reported in that case.
                if (!arret)
                {
                    Empiler('F', null);
                }
            }
            // Sleeps in 100 ms slices so a stop request is noticed quickly; a 3 s delay is about
            // 30 slices.
            for (float t = 0; t < delaiReconnexion && !arret; t += 0.1f)
            {
                Thread.Sleep(100);
            }
        }
    }

    /// <summary>
    /// Blocks until exactly n bytes have arrived, looping because Read may return fewer. A Read
    /// result of 0 means the peer closed and becomes an exception. With n = 0 it returns an empty
    /// array at once.
    /// </summary>
    byte[] Lire(int n)
    {
        byte[] b = new byte[n];
        int lu = 0;
        while (lu < n)
        {
            int r = flux.Read(b, lu, n - lu);
            if (r <= 0)
            {
                throw new System.IO.IOException("connexion fermee");
            }
            lu += r;
        }
        return b;
    }

    /// <summary>
    /// Called from the reader thread; this lock pairs with the one in Update.
    /// </summary>
    void Empiler(char type, byte[] donnees)
    {
        Trame t;
        t.type = type;
        t.donnees = donnees;
        lock (fileTrames)
        {
            fileTrames.Enqueue(t);
        }
    }

    /// <summary>
    /// Writes one frame with the same 5-byte header as received frames. It does nothing while
    /// disconnected, and it swallows write errors because the reader will notice the drop.
    /// </summary>
    void Envoyer(char type, byte[] donnees)
    {
        lock (verrouEcriture)
        {
            if (flux == null)
            {
                return;
            }
            // Header and payload share one buffer, so a single Write sends the whole frame.
            byte[] trame = new byte[5 + donnees.Length];
            trame[0] = (byte)type;
            trame[1] = (byte)(donnees.Length >> 24);
            trame[2] = (byte)(donnees.Length >> 16);
            trame[3] = (byte)(donnees.Length >> 8);
            trame[4] = (byte)donnees.Length;
            Buffer.BlockCopy(donnees, 0, trame, 5, donnees.Length);
            try
            {
                flux.Write(trame, 0, trame.Length);
            }
            catch (Exception)
            {
                // le fil de lecture constate la coupure et se reconnecte
            }
        }
    }

    /// <summary>
    /// The patch request is a 'P' frame with length 0.
    /// </summary>
    public void EnvoiDemandePatchCible()
    {
        Envoyer('P', new byte[0]);
    }

    // application des trames recues sur le fil principal
    void Update()
    {
        // Drains every queued frame on each call. The lock is held only around Dequeue, so
        // Appliquer runs without blocking the reader.
        while (true)
        {
            Trame t;
            lock (fileTrames)
            {
                if (fileTrames.Count == 0)
                {
                    break;
                }
                t = fileTrames.Dequeue();
            }
            Appliquer(t);
        }
    }

    void Appliquer(Trame t)
    {
        switch (t.type)
        {
            case 'C':
                connecte = true;
                Debug.Log(LangueManager.get("connecter") + " " + hote + ":" + port);
                if (splashScreen != null)
                {
                    splashScreen.Connexion(true);
                }
                break;
            case 'F':
                // Logs a loss only on the first failed attempt or when a live link drops.
                if (connecte || !dejaTente)
                {
                    Debug.Log(LangueManager.get("nonconnecter") + " " + hote + ":" + port);
                }
                dejaTente = true;
                connecte = false;
                if (splashScreen != null)
                {
                    splashScreen.Connexion(false);
                }
                break;
            // Clears PatchOK, then passes the UTF-8 payload to PatchManager as a file name and
            // flags it for reload.
            case 'P':
                PatchOK = false;
                if (patchManager != null)
                {
                    patchManager.fichierName = Encoding.UTF8.GetString(t.donnees);
                    patchManager.necessiteUpdatePatch = true;
                }
                break;
            case 'D':
                if (t.donnees.Length < 1)
                {
                    break;
                }
                // The universe byte times 512 is the buffer offset, and payload byte i (1..512)
                // goes to offset + i - 1. Bytes past 512 are ignored. Example: universe 2 puts
                // byte 1 at 1024 and byte 512 at 1535. Universe 4 starts at 2048, so with the
                // default 2048 slots every write is skipped.
                int debut = t.donnees[0] * 512;
                for (int i = 1; i < t.donnees.Length && i <= 512; i++)
                {
                    if (debut + i - 1 < bufferTotal.Length)
                    {
                        bufferTotal[debut + i - 1] = t.donnees[i];
                    }
                }
                break;
            case 'L':
                if (t.donnees.Length < 1)
                {
                    break;
                }
                // For the log message, 0 or below reads as limited, 1 as full, and any other value
                // as ultimate.
                limited = t.donnees[0];
                Debug.Log(LangueManager.get(limited <= 0 ? "modelimite" : limited == 1 ? "modeFull" : "modeUltimate"));
                if (splashScreen != null)
                {
                    splashScreen.Mode3D(limited);
                }
                break;
        }
    }

    /// <summary>
    /// Used by both the reader's error path and shutdown. A second call finds the fields already
    /// null.
    /// </summary>
    void Fermer()
    {
        lock (verrouEcriture)
        {
            if (tcp != null)
            {
                tcp.Close();
            }
            tcp = null;
            flux = null;
        }
    }

    void OnApplicationQuit()
    {
        // arret is set before closing so the reader neither reports 'F' nor loops again.
        arret = true;
        Fermer();
    }

    void OnDestroy()
    {
        arret = true;
        Fermer();
    }
}
