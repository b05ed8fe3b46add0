/*
 * Fills a table of fog and ambient-light presets keyed "theme_stage" and applies the entry
 * matching the given theme and stage to Unity's RenderSettings. SetFog is private and reads only
 * that table, so nothing is applied except through Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class FogManger
{
    private Dictionary<string, FogInfo> _fogDictionary = new Dictionary<string, FogInfo>();
    
    public void Init(int theme, int stage)
    {
        // Clearing first lets Init run again, since Dictionary.Add would throw on the repeated
        // keys.
        _fogDictionary.Clear();
        FogInfo fogInfo1 = new FogInfo();
        fogInfo1.Color = new Color(0.345f, 0.607f, 0.921f);
        fogInfo1.Mode = FogMode.Linear;
        // Density only matters for Unity's exponential fog modes; in Linear mode the start and end
        // distances set the fade.
        fogInfo1.Density = 0.01f;
        fogInfo1.LinearFogStart = 0f;
        fogInfo1.LinearFogEnd = 300f;
        fogInfo1.AmbientLight = new Color(0.145f, 0.141f, 0.211f);

        // Only stage 0 keys exist, for themes 1 to 6, so any other pair leaves RenderSettings as
        // they were.
        _fogDictionary.Add("1_0", fogInfo1);


        FogInfo fogInfo2 = new FogInfo();
        fogInfo2.Color = new Color(0.654f, 0.553f, 0.337f);
        fogInfo2.Mode = FogMode.Linear;
        fogInfo2.Density = 0.01f;
        fogInfo2.LinearFogStart = 0f;
        fogInfo2.LinearFogEnd = 200f;
        fogInfo2.AmbientLight = new Color(0.137f, 0.152f, 0.09f);

        _fogDictionary.Add("2_0", fogInfo2);

        FogInfo fogInfo3 = new FogInfo();
        fogInfo3.Color = new Color(0.666f, 1f, 0.784f);
        fogInfo3.Mode = FogMode.Linear;
        fogInfo3.Density = 0.01f;
        fogInfo3.LinearFogStart = 0f;
        fogInfo3.LinearFogEnd = 180f;
        fogInfo3.AmbientLight = new Color(0.2f, 0.2f, 0.2f);

        _fogDictionary.Add("3_0", fogInfo3);

        FogInfo fogInfo4 = new FogInfo();
        fogInfo4.Color = new Color(0.078f, 0.11f, 0.302f);
        fogInfo4.Mode = FogMode.Linear;
        fogInfo4.Density = 0.005f;
        fogInfo4.LinearFogStart = 0f;
        fogInfo4.LinearFogEnd = 250f;
        fogInfo4.AmbientLight = new Color(0.149f, 0.078f, 0.133f);

        _fogDictionary.Add("4_0", fogInfo4);

        FogInfo fogInfo5 = new FogInfo();
        fogInfo5.Color = new Color(0.67f, 0.855f, 0.917f);
        fogInfo5.Mode = FogMode.Linear;
        fogInfo5.Density = 0.01f;
        fogInfo5.LinearFogStart = 0f;
        fogInfo5.LinearFogEnd = 50f;
        fogInfo5.AmbientLight = new Color(0.035f, 0.035f, 0.043f);

        _fogDictionary.Add("5_0", fogInfo5);
        
        FogInfo fogInfo6 = new FogInfo();
        fogInfo6.Color = new Color(0.345f, 0.607f, 0.921f);
        fogInfo6.Mode = FogMode.Linear;
        fogInfo6.Density = 0.01f;
        fogInfo6.LinearFogStart = 0f;
        fogInfo6.LinearFogEnd = 300f;
        fogInfo6.AmbientLight = new Color(0.145f, 0.141f, 0.211f);

        // Theme 6 repeats theme 1's values.
        _fogDictionary.Add("6_0", fogInfo6);

        SetFog(theme, stage);
    }

    private void SetFog(int theme, int stage)
    {
        // Builds the key the same way Init does: theme 3, stage 0 gives "3_0", a linear fog
        // reaching full strength at 180 units.
        if(_fogDictionary.ContainsKey(theme +"_"+ stage))
        {
            FogInfo fogInfo = _fogDictionary[theme +"_"+ stage];
            Debug.Log(fogInfo.Color);
            Debug.Log(theme +"_"+ stage);
            if (fogInfo != null)
            {
                // Turns fog on and overwrites every fog setting plus the scene's ambient light.
                RenderSettings.fog = true;
                RenderSettings.fogColor = fogInfo.Color;
                RenderSettings.fogMode = fogInfo.Mode;
                RenderSettings.fogDensity = fogInfo.Density;
                RenderSettings.fogStartDistance = fogInfo.LinearFogStart;
                RenderSettings.fogEndDistance = fogInfo.LinearFogEnd;
                RenderSettings.ambientLight = fogInfo.AmbientLight;
            }
            else
            {
                Debug.LogError("No foginfo = " + theme + "_" + stage);
            }
        }
    }
}
