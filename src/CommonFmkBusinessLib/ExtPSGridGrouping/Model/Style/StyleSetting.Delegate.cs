using System;
using ArchitectureLayer.Services;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style
{
    /// <summary>
    /// Resolves the absolute path of a bitmap from its relative path.
    /// </summary>
    /// <param name="bitmapRelativePath">The relative path of the bitmap file.</param>
    /// <returns>The absolute path of the bitmap file.</returns>
    public delegate String KernelGetFullAbsoluteBitmapsPath(String bitmapRelativePath);
}
