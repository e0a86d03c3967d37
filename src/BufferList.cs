using System;

//Growable list of entries.
//Push adds an entry at the end and doubles the storage when it is full,
//Pop takes the last entry back off.
public sealed class BufferList<T0>
{
	//Stored entries
	public T0[] Items;
	
	//Number of entries in the list
	private int Num_Waiting; 
	
	
	/// <summary>
	/// A negative size is treated as 0; the first push then grows the storage to 1.
	/// </summary>
	public BufferList(int TSize)
	{
		if (TSize < 0)
			TSize = 0;
		
		Items = new T0[TSize];
	}//fend
	
	
	//Returns the buffer size
	public int GetCapacity()
	{
		return Items.Length;
	}//fend
	
	
	//Returns the number in the buffer
	public int GetCount()
	{
		return Num_Waiting;
	}//fend
	
	
	private void SetCount(int TValue)
	{
		Num_Waiting = TValue;
	}//fend
	
	
	//Pushes an object to the new spot
	public void Push(ref T0 it)
	{
		//If the buffer is full, then extend it
		if (this.GetCount() == Items.Length)
		{
			// Doubles capacity, e.g. 4 to 8; Max with 1 is needed because 0 shifted is still 0.
			T0[] new_array = new T0[System.Math.Max(1, Items.Length << 1)];
			System.Array.Copy(Items, 0, new_array, 0, Items.Length);

			Items = new_array;
		}//fin

		//Adds the new one.
		Items[this.GetCount()] = it;
			
		//Adds one to the current buffer.
		this.SetCount(this.GetCount() + 1);
		
	}//fend
	
	//Pops the last object.
	//Throws if the buffer is empty.
	public void Pop(out T0 Out)
	{
		if (this.GetCount() < 1)
			throw (new System.InvalidOperationException());

		Out = Items[this.GetCount() - 1];
		// The freed slot is reset to default so the array holds no reference to the removed entry.
		Items[this.GetCount() - 1] = default(T0);

		//Remove One
		this.SetCount(this.GetCount() - 1);
	}//fend
	
	
	//Basic band erasing for the buffer.
	//This sets them all back to nulls.
	public void Clear()
	{
		int ii;
		
		for (ii = 0; ii < this.GetCount(); ii++)
		{
			Items[ii] = default(T0);
		}//fin
			

		//Clear this out.
		this.SetCount(0);
	}//fend
	
	//Flushes the Buffer and returns its contents in one go
	//as an Array Segment of the whole thing.
	public void ToSegment(out System.ArraySegment<T0> Out)
	{
		//gimmie data
		Out = new System.ArraySegment<T0>(Items, 0, this.GetCount());
		
		//clear it
		this.SetCount(0);
	}//fend

}
