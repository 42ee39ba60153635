/*
 * Converts between System.Drawing colours and MMDColor diffuse/ambient values, all scaled to 0–1.
 * toMMDColor splits each channel into a diffuse part, which is weighted by GAP1 and divided by the
 * normalised light, and an ambient part, which is weighted by GAP2. toColor reverses this by
 * multiplying diffuse by the light and adding ambient. Both public entry points use LIGHT_DEFAULT,
 * so a round trip at that light returns roughly the input colour.
 */
using System;
using System.Drawing;

namespace ZenlaLor.MMD
{
    /// <summary>
    /// MMD用のlightDefとdiffuseからColorを生成する
    /// </summary>
    class ColorCalc
    {
        public const double COLOR_MAX = 255.0;
        
        /// <summary>
        /// GAP1 and GAP2 sum to 1, so diffuse times light plus ambient rebuilds the whole channel.
        /// </summary>
        public const double GAP1 = 0.51;
        public const double GAP2 = 0.49;
        
        // デフォルトの光源
        public const int LIGHT_DEFAULT = 154;

        /// <summary>
        /// rgb値からMMDカラーパレットを生成する Color から MMD への変換はこれを使う。 
        /// </summary>
        /// <param name="rgb">rbg色</param>
        public static MMDColor toMMDColor(Color rgb)
        {
            return toMMDColor(rgb.R, rgb.G, rgb.B, LIGHT_DEFAULT);
        }
        /// <summary>
        /// rgb値からMMDカラーパレットを生成する
        /// </summary>
        /// <param name="r">red</param>
        /// <param name="g">green</param>
        /// <param name="b">blue</param>
        /// <param name="lightVal">現在参照している光源</param>
        /// <returns>MMDでのカラーパレットデータ</returns>
        private static MMDColor toMMDColor(double r, double g, double b, int lightVal)
        {
            MMDColor mc = new MMDColor();
            
            // 0 - 1 に正規化
            double light = lightVal / COLOR_MAX;
            
            // diffuse は光源を除いた値。光源が 0 の時は割り算しない。
            if (light > 0)
            {
                // For r = 255 and light = 154/255 ≈ 0.604, diffuse is 255*0.51/0.604/255 ≈ 0.845.
                // toColor turns this back into 0.604*0.845 + 0.49 ≈ 1.0, which gives 255.
                mc.diffuse.r = (r * GAP1 / light) / COLOR_MAX;
                mc.diffuse.g = (g * GAP1 / light) / COLOR_MAX;
                mc.diffuse.b = (b * GAP1 / light) / COLOR_MAX;
            }
            // 光源が 0 の時は diffuse はとりあえず 0
            else
            {
                mc.diffuse.r = 0;
                mc.diffuse.g = 0;
                mc.diffuse.b = 0;
            }
            
            // ambient は色因数 * GAP2
            mc.ambient.r = (r * GAP2) / COLOR_MAX;
            mc.ambient.g = (g * GAP2) / COLOR_MAX;
            mc.ambient.b = (b * GAP2) / COLOR_MAX;

            return mc;
        }

        /// <summary>
        /// MMD形式のカラーパレットからrgb形式の色を生成する
        /// </summary>
        /// <param name="mc">mmmdカラーパレット</param>
        public static Color toColor(MMDColor mc)
        {
            return toColor(mc, LIGHT_DEFAULT);
        }
        public static Color toColor(MMDColor mc, int light)
        {
            // 光源を正規化
            double n_light = light / COLOR_MAX;

            // diffuse * light + ambient
            double red   =  mc.diffuse.r > 0 ? n_light * mc.diffuse.r : 0;
            // A negative light argument would make the product negative, and this check turns that
            // into 0.
            red = red > 0 ? red : 0;
            
            double green =  mc.diffuse.g > 0 ? n_light * mc.diffuse.g : 0;
            green = green > 0 ? green : 0;
            
            double blue  =  mc.diffuse.b > 0 ? n_light * mc.diffuse.b : 0;
            blue  = blue  > 0 ? blue  : 0;
            
            // Math.Min caps the channel at 255 for Color.FromArgb, and the int cast truncates, so
            // 254.9 becomes 254.
            int      rv  =  (int)Math.Min((red + mc.ambient.r)   * COLOR_MAX, COLOR_MAX);
            int      gv  =  (int)Math.Min((green + mc.ambient.g) * COLOR_MAX, COLOR_MAX);
            int      bv  =  (int)Math.Min((blue + mc.ambient.b)  * COLOR_MAX, COLOR_MAX);

            return Color.FromArgb(rv,gv,bv);
        }
    }
}
