/*
 * Models numbers that grow with level. A Curve adds a linear bonus over an inclusive level range,
 * and can be limited to one difficulty. An lfloat sums its Curves and adds a quadratic in (level -
 * 1) whose three coefficients are stored only in encoded form. An nfloat returns the value of the
 * first Curve that applies. Difficulty comes from the caller or, failing that, from
 * Session.sessionPlayer.
 */
using UnityEngine;

public class Curve
{
    public int from;
    public int to;
    public float add;
    public float addPerLevel;
    /// <summary>
    /// When null the curve applies at every difficulty; when set, it applies only when the current
    /// difficulty equals it.
    /// </summary>
    public DifficultyLevel? difficultyLevel;


    public Curve(int from, int to, float add, float addPerLevel = 0)
    {
        this.from = from;
        this.to = to;
        this.add = add;
        this.addPerLevel = addPerLevel;
        this.difficultyLevel = null;
    }

    public Curve(DifficultyLevel difficultyLevel, int from, int to, float add, float addPerLevel = 0)
    {
        this.from = from;
        this.to = to;
        this.add = add;
        this.addPerLevel = addPerLevel;
        this.difficultyLevel = difficultyLevel;
    }


    /// <summary>
    /// Returns add plus addPerLevel for each level past from, inside the inclusive from-to range;
    /// e.g. from 5, to 10, add 2, addPerLevel 0.5 at level 7 gives 2 + 2 * 0.5 = 3. Out of range or
    /// at the wrong difficulty it gives 0, so such a curve adds nothing to a sum.
    /// </summary>
    public float GetValue(int level, DifficultyLevel currentDifficulty)
    {
        if (from <= level && level <= to && (!difficultyLevel.HasValue || difficultyLevel.Value == currentDifficulty))
        {
            return add + (level - from) * addPerLevel;
        }
        return 0;
    }

    /// <summary>
    /// Same formula, but a miss yields null rather than 0, so a caller can tell "not applicable"
    /// from a real zero; the cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
    /// </summary>
    public int? GetNullableValue(int level, DifficultyLevel currentDifficulty)
    {
        if (from <= level && level <= to && (!difficultyLevel.HasValue || difficultyLevel.Value == currentDifficulty))
        {
            return (int)(add + (level - from) * addPerLevel);
        }
        return null;
    }
}

public class lfloat : System.Collections.Generic.List<Curve> {
    /// <summary>
    /// Hold the constant, linear and square coefficients given to the constructors, stored through
    /// EncodeA, EncodeB and EncodeC and read back only through the matching Decode.
    /// </summary>
    private float encodedBase, encodedLinear, encodedSquare;
    /// <summary>
    /// Takes the encoded coefficients as they are, so the values are not encoded a second time.
    /// </summary>
    public lfloat(lfloat lf)
        : base(lf)
    {
        encodedBase = lf.encodedBase;
        encodedLinear = lf.encodedLinear;
        encodedSquare = lf.encodedSquare;
    }

    public lfloat(float _a, float _b, float _c = 0)
    {
        encodedBase = EncodeA(_a);
        encodedLinear = EncodeB(_b);
        encodedSquare = EncodeC(_c);
    }

    public lfloat()
    {
        encodedBase = EncodeA(0);
        encodedLinear = EncodeB(0);
        encodedSquare = EncodeC(0);
    }

    /// <summary>
    /// Each Encode is a linear map and each Decode is its inverse; changing these statics after
    /// values have been encoded makes later decodes return different coefficients.
    /// </summary>
    public static float lfloatA1 = -2.345f, lfloatA2 = 16.865f;
    public static float lfloatB1 = 1.6976f, lfloatB2 = -4.35f;
    public static float lfloatC1 = 0.3112f, lfloatC2 = 234.9898f;

    private static float EncodeC(float x) { return x * lfloatC1 + lfloatC2; }
    private static float DecodeC(float x) { return (x - lfloatC2) / lfloatC1; }
    private static float EncodeB(float x) { return x * lfloatB1 + lfloatB2; }
    private static float DecodeB(float x) { return (x - lfloatB2) / lfloatB1; }
    private static float EncodeA(float x) { return x * lfloatA1 + lfloatA2; }
    private static float DecodeA(float x) { return (x - lfloatA2) / lfloatA1; }
    public static float GetValue(lfloat a, int level)
    {
        return a == null ? 0 : a.GetValue(level);
    }

    public static int GetIntValue(lfloat a, int level)
    {
        return a == null ? 0 : a.GetIntValue(level);
    }

    /// <summary>
    /// Sums every curve at the level, then adds base + linear * (level - 1) + square * (level -
    /// 1)^2, so level 1 yields just the base; e.g. base 10, linear 2, square 0.5 at level 3 gives
    /// 10 + 4 + 2 = 16 plus the curves. Each curve's difficulty is df when given, else the session
    /// player's, else None with a log line per curve.
    /// </summary>
    public float GetValue(int level, DifficultyLevel? df = null)
    {
        float sum = 0;
        foreach (var curve in this)
        {
            if (df != null)
            {
                sum += curve.GetValue(level, df.Value);
            }
            else if (Session.sessionPlayer != null)
            {
                sum += curve.GetValue(level, Session.sessionPlayer.DifficultyLevel);
            }
            else
            {
                Debug.Log("No Session.sessionPlayer for lfloat");
                sum += curve.GetValue(level, DifficultyLevel.None);
            }
        }
        float myV = (DecodeA(encodedBase) + DecodeB(encodedLinear) * (level - 1) + DecodeC(encodedSquare) * (level - 1) * (level - 1));
        return myV + sum;
    }

    public static lfloat Clone(lfloat original)
    {
        if (original == null)
        {
            return null;
        }
        return original.Clone();
    }

    /// <summary>
    /// The list copy holds the same Curve objects as the original, so editing a Curve's fields
    /// affects both lfloats.
    /// </summary>
    public lfloat Clone()
    {
        return new lfloat(this)
        {
            encodedBase = encodedBase,
            encodedLinear = encodedLinear,
            encodedSquare = encodedSquare
        };
    }

    /// <summary>
    /// Mathf.RoundToInt takes halves to the even integer, so 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    public int GetIntValue(int level, DifficultyLevel? df = null)
    {
        return Mathf.RoundToInt(GetValue(level, df));
    }

    /// <summary>
    /// Adds the level-1 value times a factor: koef * (level - 1) between 1 and maxLevel - 1, koef *
    /// level at or above maxLevel, and half of koef * (level - 1) at 0 or below. E.g. koef 0.1,
    /// level 5, maxLevel 10 gives a factor of 0.4, so value(5) + value(1) * 0.4. A null param
    /// yields 0.
    /// </summary>
    public static float ApplyKoef(lfloat param, float koef, int level, int maxLevel)
    {
        float lvl;
        if (level >= maxLevel)
            lvl = koef * level;
        else if (level <= 0)
            lvl = (koef / 2 * (level - 1));
        else
            lvl = (koef * (level - 1));

        return GetValue(param, level) + GetValue(param, 1) * lvl;
    }

    /// <summary>
    /// Adds a curve and returns this lfloat, so curves can be chained onto a constructor.
    /// </summary>
    public new lfloat Add(Curve curve)
    {
        base.Add(curve);
        return this;
    }

    /// <summary>
    /// A plain float becomes a constant: no curves and zero linear and square terms, so every level
    /// returns x.
    /// </summary>
    public static implicit operator lfloat(float x)
    {
        return new lfloat
        {
            encodedBase = EncodeA(x),
            encodedLinear = EncodeB(0),
            encodedSquare = EncodeC(0)
        };
    }

}


public class nfloat : System.Collections.Generic.List<Curve>
{
    public nfloat() { }

    /// <summary>
    /// Returns the first curve, in list order, that covers the level at the session player's
    /// difficulty, so with overlapping ranges the earlier curve wins; null when none applies.
    /// </summary>
    public int? GetIntValue(int level)
    {
        foreach (var curve in this)
        {
            int? value = curve.GetNullableValue(level, Session.sessionPlayer.DifficultyLevel);
            if (value != null)
            {
                return value;
            }
        }
        return null;
    }
}
