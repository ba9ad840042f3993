/*
 * Checks that starting a new patch over a modified one asks about saving and keeps all six
 * fixtures until the user answers. After the answer not to save, the old fixtures are destroyed
 * and six fresh ones arrive. ConfigManager.modifierPatch marks the patch as changed first, and
 * finally sets dejaSauvegarderPatch back to true for other tests.
 */
using UnityEngine;
using Xunit;

public class J04_NouveauPatchTests
{
    [Fact]
    public void NouveauPatchDemandeLaSauvegardeRetireLesAppareilsEtRedemandeLePatch()
    {
        DmxServer.Serveur controleur = Scene.Controleur();
        try
        {
            PatchManager pm = Patch.Construire(controleur);
            Projecteur ancien = pm.listeProjecteur[0];
            ConfigManager.modifierPatch();
            pm.NouveauPatch();
            TypeConfirmation confirmation = pm.panelChoixSave.GetComponent<TypeConfirmation>();
            Assert.True(pm.panelChoixSave.activeSelf);
            Assert.Equal(6, pm.listeProjecteur.Count);

            confirmation.NePasSauvegarder();
            Assert.Empty(pm.listeProjecteur);
            // Unity's == treats a destroyed object as null, so this shows the old fixture was
            // destroyed.
            Assert.True(ancien == null);
            Assert.Equal(SceneManager.ActionSuivante._None, Scene.Manager<SceneManager>().actionNext);
            Assert.True(Scene.Attendre(() => pm.listeProjecteur.Count == 6));
            Assert.False(pm.listeProjecteur[0] == ancien);
        }
        finally
        {
            ConfigManager.dejaSauvegarderPatch = true;
            controleur.Arreter();
        }
    }
}
