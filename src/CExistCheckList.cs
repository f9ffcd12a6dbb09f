/*
 * Wraps an ArrayList as a membership list. Add appends even duplicates, Remove drops the first
 * equal entry, and IsExist tests membership with Contains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CExistCheckList
{
    private ArrayList m_array = new ArrayList();

    public ArrayList List
    {
        get { return m_array; }
    }

    public void Add(object value)
    {
        m_array.Add(value);
    }

    public void Remove(object value)
    {
        m_array.Remove(value);
    }

    public bool IsExist(object value)
    {
        return m_array.Contains(value);
    }

    public void Clear()
    {
        m_array.Clear();
    }
}
