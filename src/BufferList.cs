using System;

//Growable list of entries.
//Push adds an entry at the end and doubles the storage when it is full,
//Pop takes the last entry back off.
public sealed class BufferList<T>
{
	//Stored entries
	public T[] Items;
	
	//Number of entries in the list
	private int count; 
	
	
	/// <summary>
	/// A negative size is treated as 0; the first push then grows the storage to 1.
	/// </summary>
	public BufferList(int size)
	{
		if (size < 0)
			size = 0;
		
		Items = new T[size];
	}//fend
	
	
	//Returns the buffer size
	public int GetCapacity()
	{
		return Items.Length;
	}//fend
	
	
	//Returns the number in the buffer
	public int GetCount()
	{
		return count;
	}//fend
	
	
	private void SetCount(int value)
	{
		count = value;
	}//fend
	
	
	//Pushes an object to the new spot
	public void Push(ref T item)
	{
		//If the buffer is full, then extend it
		if (this.GetCount() == Items.Length)
		{
			// Doubles capacity, e.g. 4 to 8; Max with 1 is needed because 0 shifted is still 0.
			T[] new_array = new T[System.Math.Max(1, Items.Length << 1)];
			System.Array.Copy(Items, 0, new_array, 0, Items.Length);

			Items = new_array;
		}//fin

		//Adds the new one.
		Items[this.GetCount()] = item;
			
		//Adds one to the current buffer.
		this.SetCount(this.GetCount() + 1);
		
	}//fend
	
	//Pops the last object.
	//Throws if the buffer is empty.
	public void Pop(out T item)
	{
		if (this.GetCount() < 1)
			throw (new System.InvalidOperationException());

		item = Items[this.GetCount() - 1];
		// The freed slot is reset to default so the array holds no reference to the removed entry.
		Items[this.GetCount() - 1] = default(T);

		//Remove One
		this.SetCount(this.GetCount() - 1);
	}//fend
	
	
	//Basic band erasing for the buffer.
	//This sets them all back to nulls.
	public void Clear()
	{
		int i;
		
		for (i = 0; i < this.GetCount(); i++)
		{
			Items[i] = default(T);
		}//fin
			

		//Clear this out.
		this.SetCount(0);
	}//fend
	
	//Flushes the Buffer and returns its contents in one go
	//as an Array Segment of the whole thing.
	public void ToSegment(out System.ArraySegment<T> segment)
	{
		//gimmie data
		segment = new System.ArraySegment<T>(Items, 0, this.GetCount());
		
		//clear it
		this.SetCount(0);
	}//fend

}
