namespace EvvaRia.Bimface
{
    /// <summary>
    /// 上传模型请求体
    /// </summary>
    public class Other3DModelFileTranslateRequest : RvtFileTranslateRequest
    {
    }
}
