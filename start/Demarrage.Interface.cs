// Les references de l'inspecteur pour l'interface : les bornes des curseurs de la liste de la scene.
using UnityEngine;

public static partial class Demarrage
{
    static void BrancherInterface()
    {
        // puissance de la lampe 1..25 (le glow en tire 0.2 + (p - 1) / 25), ouverture du faisceau en degres
        WindowScene ws = (WindowScene)uniques[typeof(WindowScene)];
        ws.sliderIntensite.minValue = 1;
        ws.sliderIntensite.maxValue = 25;
        ws.sliderAngle.minValue = 1;
        ws.sliderAngle.maxValue = 90;
    }
}
