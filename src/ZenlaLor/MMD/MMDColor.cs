/*
 * Holds a named palette entry made of diffuse and ambient RGB doubles and a comment, and it passes
 * colour conversion to ColorCalc. copyFrom overwrites only the six colour values, unless deepCopy
 * also asks for name and comment. Clone copies every field into a new instance.
 */
using System;
using System.Drawing;

namespace ZenlaLor.MMD
{
    /// <summary>
    /// DoubleColor3 is a struct, so assigning diffuse or ambient copies all three channels by
    /// value.
    /// </summary>
    public struct DoubleColor3
    {
        public double r;
        public double g;
        public double b;
    }   // DoubleColor3

    // MMD用カラーパレットへの登録情報
    public class MMDColor : ICloneable
    {
        // カラーパレット名
        public String name;
        
        // カラー値(Diffuse)
        public DoubleColor3 diffuse;
        
        // カラー値(Ambient)
        public DoubleColor3 ambient;
        
        // カラーについてのコメント
        public String comment;
        
        public Color toColor()
        {
            return ColorCalc.toColor(this);
        }
        
        public Color toColor(int light)
        {
            return ColorCalc.toColor(this,light);
        }
        
        /// <summary>
        /// With deepCopy false, this instance keeps its own name and comment.
        /// </summary>
        public void copyFrom(MMDColor mc, bool deepCopy)
        {
            copyFrom(mc);
            if (deepCopy)
            {
                name    = mc.name;
                comment = mc.comment;
            }
        }
        
        public void copyFrom(MMDColor mc)
        {
            diffuse = new DoubleColor3();
            diffuse.r = mc.diffuse.r;
            diffuse.g = mc.diffuse.g;
            diffuse.b = mc.diffuse.b;
            
            ambient = new DoubleColor3();
            ambient.r = mc.ambient.r;
            ambient.g = mc.ambient.g;
            ambient.b = mc.ambient.b;
        }
        
        public Object Clone()
        {
            MMDColor newColor = new MMDColor();
            
            // Strings are immutable, so sharing these references does not link the two objects.
            newColor.name    = name;
            newColor.comment = comment;
            
            newColor.diffuse = new DoubleColor3();
            newColor.diffuse.r = diffuse.r;
            newColor.diffuse.g = diffuse.g;
            newColor.diffuse.b = diffuse.b;
            
            newColor.ambient = new DoubleColor3();
            newColor.ambient.r = ambient.r;
            newColor.ambient.g = ambient.g;
            newColor.ambient.b = ambient.b;

            return newColor;
        }
    }	// MMDColor
}
