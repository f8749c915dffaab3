namespace EvvaRia.Bimface
{
    /// <summary>
    /// 转换结果状态
    /// </summary>
    public enum eTranslateStatus
    {
        /// <summary>
        /// Implicit values: Success is 0, ProcessingStatus is 1 and Failed is 2. Reordering would
        /// change them.
        /// </summary>
        Success, ProcessingStatus, Failed
    }
}
