/*
 * Builds a property descriptor for one numbered, named bit using a color definition, and reports
 * the enum type it works with.
 */
using System;
using System.ComponentModel;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public interface IFieldCreator
    {
        PropertyDescriptor CreateSingleBitFieldDescriptor(int bitNum, string bitName, ITypeDescriptorContext context, BoolColorDef colorDef);
        Type EnumType { get; }

    }
}
