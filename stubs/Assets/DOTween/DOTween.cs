// Stand-in for the DOTween asset (Demigiant, namespace DG.Tweening): CanvasGroup.DOFade and OnComplete, run over the frames' time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal bool actif = true;

        public bool IsActive() { return actif; }

        // Avance de dt secondes ; vrai quand le tween est fini.
        internal abstract bool Avancer(float dt);
    }

    public class Tweener : Tween
    {
        readonly Func<bool> cibleVivante;
        readonly Action<float> appliquer;
        readonly float depart;
        readonly float arrivee;
        readonly float duree;
        float ecoule;

        internal Tweener(Func<bool> cibleVivante, Action<float> appliquer, float depart, float arrivee, float duree)
        {
            this.cibleVivante = cibleVivante;
            this.appliquer = appliquer;
            this.depart = depart;
            this.arrivee = arrivee;
            this.duree = duree;
        }

        internal override bool Avancer(float dt)
        {
            if (!actif) return true;
            if (!cibleVivante())
            {
                actif = false;
                return true;
            }
            ecoule += dt;
            float t = duree > 0f ? Mathf.Clamp01(ecoule / duree) : 1f;
            // Courbe par défaut de DOTween : OutQuad
            appliquer(depart + (arrivee - depart) * (1f - (1f - t) * (1f - t)));
            if (t < 1f) return false;
            actif = false;
            if (onComplete != null) onComplete();
            return true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            // The start value is read from target.alpha when DOFade is called, whereas DOTween
            // reads it when the tween starts on a later update.
            var tween = new Tweener(() => target != null, a => target.alpha = a, target.alpha, endValue, duration);
            DOTweenComponent.Ajouter(tween);
            return tween;
        }
    }

    // Le moteur des tweens : un GameObject à part, qui les fait avancer à chaque Update.
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Ajouter(Tween tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                bool fini;
                try { fini = tween.Avancer(Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); fini = true; }
                if (fini) tweens.Remove(tween);
            }
        }
    }
}
