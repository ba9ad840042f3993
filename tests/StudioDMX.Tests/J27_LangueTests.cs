/*
 * Checks localization. TexteTraduit places a Text under the LangueManager canvas holding a key and
 * adds MyLocalization, which replaces the key with its translation. Ligne reads data/Langue.csv
 * next to the test binaries and returns the split row whose first field is the key, or null when
 * no row matches. The first test walks all fourteen language menu entries against the CSV columns.
 * The second picks languages by name or number and checks unknown inputs.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J27_LangueTests
{
    // un texte de l'interface sous le canvas, traduit par sa cle
    static Text TexteTraduit(string cle)
    {
        GameObject g = new GameObject(cle, typeof(RectTransform), typeof(Text));
        g.transform.SetParent(Scene.Manager<LangueManager>().canvasGao.transform, false);
        // The Text holds the key before MyLocalization is added. The test then waits one frame
        // before expecting the French string.
        g.GetComponent<Text>().text = cle;
        g.AddComponent<MyLocalization>();
        return g.GetComponent<Text>();
    }

    static string[] Ligne(string cle)
    {
        foreach (string l in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data/Langue.csv")))
        {
            // Matching on the key followed by ';' keeps a key from matching a longer key that
            // begins with it.
            if (l.StartsWith(cle + ";")) return l.Split(';');
        }
        return null;
    }

    [Fact]
    public void LeMenuDesLanguesTraduitLesTextesDansLesQuatorzeLangues()
    {
        Scene.Construire();
        MenuBarController menu = Scene.Manager<LangueManager>().menuBar;
        Text texte = TexteTraduit("nonconnecter");
        Host.Frame();
        Assert.Equal("Non connecté", texte.text);
        string[] ligne = Ligne("nonconnecter");
        // colonnes du CSV : cle;fr;en;zh;ja;es;ru;nl;de;it;pt;ko;pl;cs;el
        Action[] menus = { menu.ChangerLangueFrancais, menu.ChangerLangueAnglais, menu.ChangerLangueChinois,
            menu.ChangerLangueJaponais, menu.ChangerLangueEspagnol, menu.ChangerLangueRusse,
            menu.ChangerLangueNeerlandais, menu.ChangerLangueAllemand, menu.ChangerLangueItalien,
            menu.ChangerLanguePortugais, menu.ChangerLangueKoreen, menu.ChangerLanguePolognais,
            menu.ChangerLangueTcheque, menu.ChangerLangueGrec };
        // Menu entry i maps to CSV column i + 1 because column 0 holds the key. Both the displayed
        // text and LangueManager.get must follow each switch.
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i]();
            Assert.Equal(ligne[i + 1], texte.text);
            Assert.Equal(ligne[i + 1], LangueManager.get("nonconnecter"));
        }
        Assert.Equal("Μη συνδεδεμένο", texte.text);
    }

    [Fact]
    public void LesOptionsChoisissentLaLangueParSonNomOuSonNumeroEtUneCleInconnueResteTelleQuelle()
    {
        Scene.Construire();
        LangueManager langues = Scene.Manager<LangueManager>();
        Text texte = TexteTraduit("connecter");
        langues.ChangeLangue(langues.getType("Allemand"));
        Assert.Equal("Verbunden", texte.text);
        Assert.Equal(LangueManager.TypeLangue._Allemand, langues.currentLangue);
        // Number 14 is expected to select Japanese here.
        langues.ChangeLangue(langues.getType(14));
        Assert.Equal("接続済み", LangueManager.get("connecter"));
        // la langue courante choisie de nouveau : rien ne change, le menu ouvert le reste
        GameObject menuLangues = new GameObject("menuLangues");
        langues.menuBar.listePanels.Add(menuLangues);
        // Choosing the current language again changes nothing and leaves the open menu open. A
        // real change closes the panels in listePanels.
        langues.ChangeLangue(LangueManager.TypeLangue._Japonais);
        Assert.True(menuLangues.activeSelf);
        // An unknown name falls back to English, and a key missing from the table is returned
        // unchanged.
        langues.ChangeLangue(langues.getType("Inconnue"));
        Assert.Equal("Connected", texte.text);
        Assert.False(menuLangues.activeSelf);
        Assert.Equal("cleAbsente", LangueManager.get("cleAbsente"));
    }
}
