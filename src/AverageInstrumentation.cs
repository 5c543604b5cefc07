using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Sliding window of the last max_record values, e.g. max 3 after adding 1, 2, 3, 4 holds 2, 3, 4
/// and averages 3.
/// </summary>
public class AverageInstrumentation
{
	/// <summary>
	/// The list is used as given, not copied, so outside changes to it alter the average.
	/// </summary>
	public AverageInstrumentation(int max_record, List<float> list)
	{
		this.max_record = max_record;
		this.list       = list;
	}
	public AverageInstrumentation(int record = 5)
	{
		max_record = record;
		list       = new List<float>(max_record);
	}
	/// <summary>
	/// max_record must be at least 1; with 0 the first Add calls RemoveAt(0) on an empty list and
	/// throws.
	/// </summary>
	public void Add(float value)
	{
		if (list.Count >= max_record)
			list.RemoveAt(0);
		list.Add(value);
	}
	public void Reset()
	{
		list.Clear();
	}

	public float average
	{
		// An empty window averages to 0 instead of letting Average throw.
		get { return (list.Count > 0) ? list.Average() : (0f); }
	}

	public int record_cnt
	{
		get { return list.Count; }
	}

	public int max_record    { get; private set; }
	public List<float> list { get; private set; }
}
