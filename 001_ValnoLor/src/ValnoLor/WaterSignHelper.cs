namespace ValnoLor
{     
    /// <summary>
    /// 图片加防伪水印
    /// </summary>
    public static class WaterSignHelper
    {
        /// <summary>
        /// Empty or null paths return at once; otherwise nothing happens either.
        /// </summary>
        public static void PutWaterSign(string srcImg, string waterSignImg)
        {
            if (string.IsNullOrEmpty(srcImg) || string.IsNullOrEmpty(waterSignImg))
                return;
        }
    }
}
