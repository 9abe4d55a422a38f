// Stand-in for the Unity wiki Perlin class: smooth 1-D gradient noise in [-1, 1] from a fixed, seeded permutation.
using System;

public class Perlin
{
    static readonly int[] perm = new int[256];

    static Perlin()
    {
        var random = new Random(1234);
        for (int i = 0; i < 256; i++)
            perm[i] = i;
        for (int i = 255; i > 0; i--)
        {
            int j = random.Next(i + 1);
            (perm[i], perm[j]) = (perm[j], perm[i]);
        }
    }

    static float Gradient(int i) => perm[i & 255] / 127.5f - 1f;

    public float Noise(float x)
    {
        float floor = (float)Math.Floor(x), f = x - floor, fade = f * f * f * (f * (f * 6 - 15) + 10);
        int i = (int)floor;
        float n0 = Gradient(i) * f, n1 = Gradient(i + 1) * (f - 1);
        return 2 * (n0 + fade * (n1 - n0));
    }
}
