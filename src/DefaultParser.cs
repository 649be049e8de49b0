// ResourceLoader 的默认解析: 资源原样返回
public class DefaultParser
{
}
