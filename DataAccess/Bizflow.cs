namespace Pelleren.DataAccess
{
    /// <summary>
    /// 业务流定义(树形), Xoml 为设计器的文本
    /// </summary>
    public class Bizflow
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Xoml { get; set; }
    }
}
