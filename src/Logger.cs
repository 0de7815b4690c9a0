/// <summary>
/// ログ出力用の名前空間 (XIUIVisible, XIUIGrayOut が参照する)
/// </summary>
namespace Logger
{
}
