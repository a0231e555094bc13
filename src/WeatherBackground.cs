/*
 * Keeps every sprite of a scrolling background playing the animation that matches Stats.Weather,
 * and switches only when the weather changes.
 */
using UnityEngine;

public class WeatherBackground : ScrollingBackground
{
    private eWeather previousWeather;

    public override void Update()
    {
        base.Update();
        // previousWeather starts at the enum's default value, so a different weather on the first
        // update switches the animation at once.
        if (previousWeather != Stats.Weather)
        {
            foreach (GameObject item in spritePrefabs)
            {
                item.GetComponent<PackedSprite>().PlayAnim(WeatherFrame(Stats.Weather));
            }
        }
        previousWeather = Stats.Weather;

    }

    /// <summary>
    /// Maps each weather to an animation index; any value not listed gives 0.
    /// </summary>
    public int WeatherFrame(eWeather condition)
    {
        switch (condition)
        {
            case eWeather.Rain:
                return 5;
            case eWeather.Blizzard:
                return 1;
            case eWeather.Sand:
                return 2;
            case eWeather.Heat:
                return 3;
            case eWeather.Fog:
                return 4;
        }
        return 0;
    }
}
