/*
 * A plain data record for one parameter entry: a path and main number, plus an optional start
 * number and step, a controller type and a common flag. StartNumberStep defaults to 1, and the
 * constructors leave StartNumber unset.
 */
namespace Machine
{
	public class ParamEntity
	{
		public string Path { get; set; }
		public string MainNo { get; set; }

		public int StartNumberStep { get; set; } = 1;

		public int Number { get; set;}
		
		public int? StartNumber { get; set; }
		
		public bool IsCommon { get; set; }
		
		public int? ControllerType { get; set; }
		
		public ParamEntity()
		{}
		
		public ParamEntity(string path, string mainNo, bool isCommon = false, int? controllerType = null, int number = 0)
		{
			this.Path = path;
			this.MainNo = mainNo;
			this.IsCommon = isCommon;
			this.ControllerType = controllerType;
			this.Number = number;
		}
	}
}
