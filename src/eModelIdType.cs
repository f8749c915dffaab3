namespace EvvaRia.Bimface
{
    /// <summary>
    /// 模型id类型
    /// </summary>
    public enum eModelIdType
    {
        /// <summary>
        /// Implicit values: fileId is 0, compareId is 1, integrateId is 2. Keep this order.
        /// </summary>
        fileId, compareId, integrateId
    }
}
