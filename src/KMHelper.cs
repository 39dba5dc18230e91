/// <summary>
/// Short counts: 999, 12.5K, 3.4M (one decimal, cut rather than rounded).
/// </summary>
public class KMHelper
{
    public static string KM(int count)
    {
        if (count >= 1000000)
        {
            return (System.Math.Floor(count / 100000.0) / 10).ToString("0.#") + "M";
        }
        if (count >= 1000)
        {
            return (System.Math.Floor(count / 100.0) / 10).ToString("0.#") + "K";
        }
        return count.ToString();
    }
}
