// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.

/// <summary>
/// Growable list with a public backing array: the first size items of buffer are the contents.
/// Clear keeps the array, so a list that grew once reuses it.
/// </summary>
public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	void Reserve(int count)
	{
		if (buffer == null) buffer = new T[count < 32 ? 32 : count];
		else if (buffer.Length < count)
		{
			int len = buffer.Length * 2;
			if (len < count) len = count;
			System.Array.Resize(ref buffer, len);
		}
	}

	public void Add(T item)
	{
		Reserve(size + 1);
		buffer[size++] = item;
	}

	public void AddRange(T[] items)
	{
		if (items == null || items.Length == 0) return;
		Reserve(size + items.Length);
		System.Array.Copy(items, 0, buffer, size, items.Length);
		size += items.Length;
	}

	public void Clear() { size = 0; }

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) return;
		--size;
		if (index < size) System.Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	/// <summary>A copy of the first size items (an empty array when the list is empty).</summary>
	public T[] ToArray()
	{
		T[] copy = new T[size];
		if (size > 0) System.Array.Copy(buffer, copy, size);
		return copy;
	}
}
