/*
 * Holds one fixture's placement and attributes: transform, profile, per-beam colours and alpha
 * values, indices, group transform, size and names, plus a DMX address and six parameters.
 */
using UnityEngine;
using System.Collections.Generic;

// Pose d'un projecteur gardee pour le repatch (profil == null : aucune)
public class Transfo
{
    public Vector3 position;
    public Quaternion rotation;
    public Profile3D profil;
    public List<Vector3> listeAlpha;
    public List<Color> listeCouleur;
    public int indiceProj;
    /// <summary>
    /// Stays -1 unless a constructor receives another value.
    /// </summary>
    public int indiceGroupe = -1;
    public Vector3 positionGrp;
    public Vector3 rotationGrp;
    public Vector3 dimActuel;
    public string nomProfile;
    public string nomProj;
    public string layerName;
    public string nomGrp;
    public int address;
    public int[] parametre;

    public Transfo()
    {
        parametre = new int[6];
        listeAlpha = new List<Vector3>();
        listeCouleur = new List<Color>();
    }

    /// <summary>
    /// Same as the full constructor, with an empty alpha list.
    /// </summary>
    public Transfo(Vector3 pos, Quaternion rot, Profile3D prof, List<Color> couleurs, int indiceProj, int indiceGroupe,
        Vector3 posGrp, Vector3 rotGrp, Vector3 dimActuel, string nomProfile, string nomProj, string layer)
        : this(pos, rot, prof, new List<Vector3>(), couleurs, indiceProj, indiceGroupe, posGrp, rotGrp, dimActuel, nomProfile, nomProj, layer)
    {
    }

    public Transfo(Vector3 pos, Quaternion rot, Profile3D prof, List<Vector3> alpha, List<Color> couleurs, int indiceProj, int indiceGroupe,
        Vector3 posGrp, Vector3 rotGrp, Vector3 dimActuel, string nomProfile, string nomProj, string layer)
    {
        position = pos;
        rotation = rot;
        profil = prof;
        // The lists are copied, so later edits to the caller's lists do not change the stored
        // pose.
        listeAlpha = new List<Vector3>(alpha);
        listeCouleur = new List<Color>(couleurs);
        this.indiceProj = indiceProj;
        this.indiceGroupe = indiceGroupe;
        positionGrp = posGrp;
        rotationGrp = rotGrp;
        this.dimActuel = dimActuel;
        this.nomProfile = nomProfile;
        this.nomProj = nomProj;
        layerName = layer;
        // No constructor sets address or nomGrp, and parametre holds six zeros after construction.
        parametre = new int[6];
    }
}
