/*
 * Reads ILDA laser-show files into an in-memory list of IldaFrame objects, each holding IldaPoint
 * objects. Load walks the file one header at a time: each header gives a point format and a point
 * count, the matching records are read, their coordinates byte-swapped, passed to
 * IldaPoint.SetPoint, and the filled frame is appended to frames. GetFrameCount and GetFrame then
 * expose that list, with out-of-range indexes answered by an empty frame. Save writes a fixed
 * header and one zeroed point to a file that does not yet exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

/******************************************************************************/
public class IldaFile {
    public IldaFile() {
        Reset();
    }

    private void Reset() {
        frames.Clear();
    }

    /******************************************************************************/
    /******************************************************************************/
    public void AddFrame(IldaFrame frame) {
        frames.Add(frame);
    }
    //get the number frames in the file
    public int GetFrameCount() {
        return frames.Count;
    }

    //get a frame by number
    public IldaFrame GetFrame(int frame_number) {
        // Negative or past-the-end indexes get a fresh empty frame that is not stored, so callers
        // never get an exception but cannot tell it from a real empty frame.
        if (frame_number < 0)
            return new IldaFrame();
        if (frame_number >= frames.Count)
            return new IldaFrame();
        return frames[frame_number];
    }

    //load a file into memory
    public bool Load(String filename) {
        // Returns false only when the file is missing; a truncated file makes a BinaryReader read
        // throw EndOfStreamException, which escapes after the finally block has closed the reader
        // and its stream.
        if (File.Exists(filename)) {
            // The name is recorded before parsing, so it stays set even if parsing then throws.
            nomFichier = filename;
            FileStream stream = null;
            BinaryReader par = null;
            Debug.Log("Ouverture du contenu du fichier et écriture sur la console " + filename);
            stream = File.Open(filename, FileMode.Open);
            par = new BinaryReader(stream);
            try {

            int e = 0;
            // e counts real frames read; total_frame starts high only so the loop is entered, and
            // each header then replaces it with the count stored in the file, e.g. a first header
            // giving 3 ends the loop once e reaches 3.
            ushort total_frame = 35000;
            byte format = 0;

            while (e < total_frame) {
                ++e;
                IldaFrame frame = new IldaFrame();
                // The signature here, and the name and company fields below, are consumed only to
                // keep the reader aligned on the 32-byte header; BinaryReader's default UTF-8
                // decoding takes one byte per ASCII character.
                char nom1 = par.ReadChar();
                char nom2 = par.ReadChar();
                char nom3 = par.ReadChar();
                char nom4 = par.ReadChar();
                char nom5 = par.ReadChar();
                char nom6 = par.ReadChar();
                char nom7 = par.ReadChar();
                format = par.ReadByte();
                string frame_name = par.ReadChar().ToString() + par.ReadChar() + par.ReadChar() + par.ReadChar() + par.ReadChar() +
                            par.ReadChar() + par.ReadChar() + par.ReadChar();
                frame_name = " Frame" + frame_name;
                char espace1 = par.ReadChar();
                char espace2 = par.ReadChar();
                char espace3 = par.ReadChar();
                char espace4 = par.ReadChar();
                char espace5 = par.ReadChar();
                char espace6 = par.ReadChar();
                char espace7 = par.ReadChar();
                char espace8 = par.ReadChar();
                // ILDA stores these 16-bit fields big-endian while BinaryReader reads
                // little-endian, which is why each goes through the IldaPalette swap helpers; the
                // coordinates below get the same treatment, single bytes need none.
                UInt16 points_in_frame = IldaPalette.SwapUInt16(par.ReadUInt16());
                UInt16 frame_number = IldaPalette.SwapUInt16(par.ReadUInt16());
                total_frame = IldaPalette.SwapUInt16(par.ReadUInt16());
                byte scanner_head = par.ReadByte();
                byte future = par.ReadByte();
                switch (format) {
                case 0:
                    for (int i = 0; i < points_in_frame; i++) {
                        IldaPoint ildaPoint = new IldaPoint();
                        // Format 0 record, 8 bytes: x, y, z, status, palette index; C# evaluates
                        // the arguments left to right, so the constructor's parameter order must
                        // match this read order.
                        ILDA_V0_POINT point = new ILDA_V0_POINT(par.ReadInt16(), par.ReadInt16(), par.ReadInt16(), par.ReadByte(),
                            par.ReadByte());
                        point.x = IldaPalette.SwapInt16(point.x);
                        point.y = IldaPalette.SwapInt16(point.y);
                        point.z = IldaPalette.SwapInt16(point.z);
                        ildaPoint.SetPoint(point);
                        frame.AddPoint(ildaPoint);
                    }
                    break;
                case 1:
                    for (int i = 0; i < points_in_frame; i++) {
                        IldaPoint ildaPoint = new IldaPoint();
                        // Format 1 is the 2D indexed variant, 6 bytes: x, y, status, palette
                        // index.
                        ILDA_V1_POINT point = new ILDA_V1_POINT(par.ReadInt16(), par.ReadInt16(), par.ReadByte(), par.ReadByte());
                        point.x = IldaPalette.SwapInt16(point.x);
                        point.y = IldaPalette.SwapInt16(point.y);
                        ildaPoint.SetPoint(point);
                        frame.AddPoint(ildaPoint);
                    }
                    break;
                case 4:
                    for (int i = 0; i < points_in_frame; i++) {
                        IldaPoint ildaPoint = new IldaPoint();
                        // Format 4, 10 bytes, reads status then blue, green, red, which is the
                        // order the ILDA_V4_POINT constructor takes them; reordering the reads
                        // would mix up the channels.
                        ILDA_V4_POINT point = new ILDA_V4_POINT(par.ReadInt16(), par.ReadInt16(), par.ReadInt16(), par.ReadByte(),
                            par.ReadByte(), par.ReadByte(), par.ReadByte());
                        point.x = IldaPalette.SwapInt16(point.x);
                        point.y = IldaPalette.SwapInt16(point.y);
                        point.z = IldaPalette.SwapInt16(point.z);
                        ildaPoint.SetPoint(point);
                        frame.AddPoint(ildaPoint);
                    }
                    break;
                case 5:
                    for (int i = 0; i < points_in_frame; i++) {
                        IldaPoint ildaPoint = new IldaPoint();
                        // Format 5 is the 2D true-colour variant, 8 bytes: x, y, status, blue,
                        // green, red.
                        ILDA_V5_POINT point = new ILDA_V5_POINT(par.ReadInt16(), par.ReadInt16(), par.ReadByte(), par.ReadByte(),
                            par.ReadByte(), par.ReadByte());
                        point.x = IldaPalette.SwapInt16(point.x);
                        point.y = IldaPalette.SwapInt16(point.y);
                        ildaPoint.SetPoint(point);
                        frame.AddPoint(ildaPoint);
                    }
                    break;
                case 2:
                    // palette (r, g, b par couleur) : ni une frame, ni le nombre de frames (reserve)
                    par.ReadBytes(points_in_frame * 3);
                    // Undoing the increment keeps palette sections out of the frame count, and
                    // restoring total_frame stops the palette header's own total field from ending
                    // the loop.
                    --e;
                    total_frame = 35000;
                    continue;
                default:
                    Debug.Log("ce format de la frame n'est pas géré : " + format);
                    // taille de ses enregistrements inconnue : la suite du fichier ne se lit plus
                    total_frame = 0;
                    // continue skips the Add below, so the unreadable frame is dropped, and the
                    // while test then fails because total_frame is now 0.
                    continue;
                }
                // Frames are appended even with zero points, so a header announcing no points
                // still adds an empty frame and counts toward e.
                frames.Add(frame);
            }
            } finally {
                par.Close();
            }
        }
        else {
            Debug.LogWarning("le fichier : " + filename + " est introuvable");
            return false;
        }

        return true;
    }

    //save the ILDA-frame in a file
    bool Save(String fileName) {
        // Writes one header and a single point record whose fields are all zero; when the file
        // already exists nothing is written at all.
        bool reussi = false;
        //Creer un fichier avec le nom du fichier (si il n'existe pas)et l'extension .ild
        if (!File.Exists(fileName)) {
            FileStream resultat = null;
            BinaryWriter ecrire = null;
            resultat = File.Create(fileName);
            ecrire = new BinaryWriter(resultat);
            ecrire.Write('I');
            ecrire.Write('L');
            ecrire.Write('D');
            ecrire.Write('A');
            ecrire.Write(' ');
            ecrire.Write(' ');
            ecrire.Write(' ');
            // format de la forme d'onde :
            byte format = 0;
            ecrire.Write(format);

            //immatricule la forme d'onde : FRAMEXXX
            ecrire.Write('F');
            ecrire.Write('r');
            ecrire.Write('a');
            ecrire.Write('m');
            ecrire.Write('e');
            ecrire.Write('0');
            ecrire.Write('0');
            ecrire.Write('1');

            //nom du fabriquant
            ecrire.Write('N');
            ecrire.Write('o');
            ecrire.Write('v');
            ecrire.Write('a');
            ecrire.Write('B');
            ecrire.Write('e');
            ecrire.Write('a');
            ecrire.Write('m');
            //total_point
            UInt16 total_point = 8;
            ecrire.Write(total_point);
            UInt16 frame_number = 0;
            ecrire.Write(frame_number);
            byte scanner_head = 0;
            ecrire.Write(scanner_head);
            byte futur = 0;
            ecrire.Write(futur);
            // The point record written here takes the layout of the chosen format, with the same
            // field order Load reads for that format.
            switch (format) {
            case 0:
                Int16 x = 0;
                Int16 y = 0;
                Int16 z = 0;
                byte status = 0;
                byte Color = 0;
                ecrire.Write(x);
                ecrire.Write(y);
                ecrire.Write(z);
                ecrire.Write(status);
                ecrire.Write(Color);

                break;
            case 1:
                Int16 x1 = 0;
                Int16 y1 = 0;
                byte status1 = 0;
                byte Color1 = 0;
                ecrire.Write(x1);
                ecrire.Write(y1);
                ecrire.Write(status1);
                ecrire.Write(Color1);
                break;
            case 4:
                Int16 x2 = 0;
                Int16 y2 = 0;
                Int16 z2 = 0;
                byte status2 = 0;
                byte Color2 = 0;
                byte green = 0;
                byte blue = 0;
                ecrire.Write(x2);
                ecrire.Write(y2);
                ecrire.Write(z2);
                ecrire.Write(status2);
                ecrire.Write(Color2);
                ecrire.Write(green);
                ecrire.Write(blue);
                break;
            case 5:
                Int16 x3 = 0;
                Int16 y3 = 0;
                byte status3 = 0;
                byte Color3 = 0;
                byte green1 = 0;
                byte blue1 = 0;
                ecrire.Write(x3);
                ecrire.Write(y3);
                ecrire.Write(status3);
                ecrire.Write(Color3);
                ecrire.Write(green1);
                ecrire.Write(blue1);
                break;
            }
            // Closing the writer flushes it and closes the underlying FileStream.
            ecrire.Close();
        }

        return reussi;
    }

    /******************************************************************************/
    /******************************************************************************/
    public List<IldaFrame> frames = new List<IldaFrame>();
    /// <summary>
    /// Path of the last existing file passed to Load; stays empty until then.
    /// </summary>
    public string nomFichier = string.Empty;
}
