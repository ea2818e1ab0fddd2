using UnityEngine;

public static class MathfGraph
{
    /// <summary>
    /// 2차 베지어 곡선
    /// </summary>
    /// <param name="time">시간</param>
    /// <param name="p">위치</param>
    public static Vector3 Bezier2(float time, params Vector3[] p)
    {
        if (time > 1.0f)
        {
            time = 1.0f;
        }
        // Clamped only above; a negative time extrapolates beyond p[0].
        return Mathf.Pow(1 - time, 2) * p[0] + 2 * (1 - time) * time * p[1] + time * time * p[2];
    }

    /// <summary>
    /// 3차 베지어 곡선
    /// </summary>
    /// <param name="time"> 시 간 </param>
    /// <param name="p"> 위 치 </param>
    public static Vector3 Bezier3(float time, params Vector3[] p)
    {
        // No clamp, so times outside 0 to 1 leave the curve.
        return Mathf.Pow(1 - time, 3) * p[0] + 3 * Mathf.Pow(1 - time, 2) * time * p[1]
            + 3 * (1 - time) * time * time * p[2] + time * time * time * p[3];
    }
    /// <summary>
    /// 베지어 곡선
    /// </summary>
    /// <param name="time">시간</param>
    /// <param name="p">포지션</param>
    /// <returns></returns>
    public static Vector3 Bezier(float time, params Vector3[] p)
    {
        // The degree is one less than the point count, so four points give a cubic.
        int _count = p.Length - 1;
        int _init = 0;
        Vector3 _result = Vector3.zero;
        BezierCalu(_count , _init , time , ref _result , p);

        return _result;
    }
    /// <summary>
    /// <para>베지어 계산법</para>
    /// </summary>
    /// <param name="maxcount">최대 포지션 수</param>
    /// <param name="count">현재 포지션 개수</param>
    /// <param name="time">시간</param>
    /// <param name="result">결과</param>
    /// <param name="p">포지션</param>
    private static void BezierCalu(int maxcount, int count, float time, ref Vector3 result, params Vector3[] p)
    {
        if (count > maxcount)
        {
            return;
        }
        // Adds term count of the Bernstein sum, C(n,k)(1-t)^(n-k)t^k p[k]; recursion stops after k
        // reaches n.
        result = result + (Binomial(maxcount, count) * Mathf.Pow(1 - time, maxcount - count) 
                              * Mathf.Pow(time, count) * p[count]);
        count += 1;
        BezierCalu(maxcount, count, time, ref result, p);
    }

    /// <summary>
    /// Shared Pascal table sized 10 by 10, so at most ten control points fit.
    /// </summary>
    private static int[,] bl = new int[10, 10];
    /// <summary>
    /// Recomputes the rows up to n on every call; for n=3, k=1 it returns 3.
    /// </summary>
    private static int Binomial(int n, int k)
    {
        for(int i = 0; i <= n; i++)
        {
            // Filling only up to column k is enough, since row i needs only columns up to k of row
            // i-1.
            for(int j = 0; j <= Mathf.Min(k, i); j++)
            {
                if (j == 0 || j == i)
                {
                    bl[i, j] = 1;
                }
                else
                {
                    bl[i, j] = bl[i - 1, j - 1] + bl[i - 1, j];
                }
            }
        }

        return bl[n, k];
    }

    /// <summary>
    /// "EaseInSine" Easing
    /// </summary>
    /// <param name="time">0 ~ 1 not More</param>
    /// <returns>결과</returns>
    private static float EaseInSine(float time) => 1 - Mathf.Cos(time * Mathf.PI / 2);
    /// <summary>
    /// "EaseOutSine" Easing
    /// </summary>
    /// <param name="time">0 ~ 1 not More</param>
    /// <returns>결과</returns>
    private static float EaseOutSine(float time) => Mathf.Sin(time * Mathf.PI / 2);
    /// <summary>
    /// "EaseInOutSine" Easing
    /// </summary>
    /// <param name="time">0 ~ 1 not More</param>
    /// <returns>결과</returns>
    private static float EaseInOutSine(float time) => -(Mathf.Cos(Mathf.PI * time) - 1) / 2;
    /// <summary>
    /// "EaseInQuad" Easing
    /// </summary>
    /// <param name="time">0 ~ 1 not More</param>
    /// <returns>결과</returns>
    private static float EaseInQuad(float time) => time * time;
    /// <summary>
    /// "EaseOutQuad" Easing
    /// </summary>
    /// <param name="time">0 ~ 1 not More</param>
    /// <returns>결과</returns>
    private static float EaseOutQuad(float time) => 1 - (1 - time) * (1 - time);
    /// <summary>
    /// "InOutQuad" Easing
    /// </summary>
    /// <param name="time">0 ~ 1 not More</param>
    /// <returns>결과</returns>
    private static float EaseInOutQuad(float time) => time < 0.5f ? 2 * time * time : 1 - Mathf.Pow(-2 * time + 2, 2) / 2;
    /// <summary>
    /// "EaseInElastic" Easing
    /// </summary>
    /// <param name="time">0 ~ 1 not More</param>
    /// <returns>결과</returns>
    private static float EaseInElastic(float time)
    {
        float getValue = 0;

        getValue =  Mathf.Pow(2, 10 * time - 10) * Mathf.Sin((time * 10 - 10.75f) * (2 * Mathf.PI / 3));

        // Exact end values are forced, since the formula alone is not exactly 0 at time 0.
        if (time == 1) 
            return 1;
        else if (time == 0) 
            return 0;
        else
            return -getValue;
    }
}
