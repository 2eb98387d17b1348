namespace MachineDefinition.Example
{
	internal static class Program
	{
		private static void Main()
		{
		}
	}
}
