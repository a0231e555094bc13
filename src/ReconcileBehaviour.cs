/// <summary>
/// Lists reconcile choices: never, greater, lesser, bitwise OR, prompt, string merge; Never is
/// zero.
/// </summary>
public enum ReconcileBehaviour
{
	Never=0,
	GreaterThan,
	LesserThan,
	BitwiseOR,
	Prompt,
	StringMerge,
}
