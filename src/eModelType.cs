/*
 * Model kinds named in Chinese, with Display attributes giving the same text as their display
 * names.
 */
using System.ComponentModel.DataAnnotations;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 模型类型
    /// </summary>
    public enum eModelType
    {
        [Display(Name = "文件")]
        文件,
        [Display(Name = "模型对比")]
        模型对比,
        [Display(Name = "集成模型")]
        集成模型
    }
}
