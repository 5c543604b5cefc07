/// <summary>
/// 取り消しできる操作
/// </summary>
public interface ICommand
{
	void Action();
	void Undo();
	void Redo();
}
