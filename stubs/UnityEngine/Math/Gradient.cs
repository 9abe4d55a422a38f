// Stand-in for the Unity engine (UnityEngine): Gradient with its colour and alpha keys (linear blend).
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha, time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        GradientColorKey[] ck = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        GradientAlphaKey[] ak = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])ck.Clone(); }
            set { ck = (value ?? new GradientColorKey[0]).OrderBy(x => x.time).ToArray(); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])ak.Clone(); }
            set { ak = (value ?? new GradientAlphaKey[0]).OrderBy(x => x.time).ToArray(); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        static int Find(int n, Func<int, float> time, float t, out float f)
        {
            f = 0;
            if (!(t > time(0))) return 0;
            for (int i = 1; i < n; i++)
                if (t < time(i))
                {
                    f = (t - time(i - 1)) / (time(i) - time(i - 1));
                    return i - 1;
                }
            return n - 1;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            float f, a = 1;
            if (ck.Length > 0)
            {
                int i = Find(ck.Length, j => ck[j].time, time, out f);
                c = f > 0 ? Color.LerpUnclamped(ck[i].color, ck[i + 1].color, f) : ck[i].color;
            }
            if (ak.Length > 0)
            {
                int i = Find(ak.Length, j => ak[j].time, time, out f);
                a = f > 0 ? Mathf.LerpUnclamped(ak[i].alpha, ak[i + 1].alpha, f) : ak[i].alpha;
            }
            c.a = a;
            return c;
        }
    }
}
