/*
 * Two plain data holders. CF pairs a path with a name, and DATA keeps per-channel sample lists
 * keyed by name, with helpers for their extremes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

public class CF
{
    public CF(string p, string n) { path = p; name = n; }
    public string path;
    public string name;

};

public class DATA
{
    public DATA(ushort _ep) { ep = _ep; des = 0.0f; ch = new Dictionary<string, List<double>>(); }

    public DATA(ushort _ep, float _des, string _devname) { ep = _ep; des = _des; ch = new Dictionary<string, List<double>>(); devName = _devname; }

    public ushort ep;
    public float des;
    public string devName;
    public Color chColor;
    public Boolean isverify;

    public Dictionary<string, List<double>> ch;

    /// <summary>
    /// Returns double.MinValue when the key is absent or its list is empty, so that case looks like
    /// a real minimum-valued sample.
    /// </summary>
    public double MaxValue(string key)
    {
        double max = double.MinValue;
        List<double> values = null;

        if (ch.TryGetValue(key, out values))
        {
            foreach (double value in values)
            {
                if (value > max)
                {
                    max = value;
                }
            }
        }

        return max;
    }

    /// <summary>
    /// Mirrors MaxValue and returns double.MaxValue for a missing key or an empty list.
    /// </summary>
    public double MinValue(string key)
    {
        double min = double.MaxValue;
        List<double> values = null;

        if (ch.TryGetValue(key, out values))
        {
            foreach (double value in values)
            {
                if (value < min)
                {
                    min = value;
                }
            }
        }

        return min;
    }
}
