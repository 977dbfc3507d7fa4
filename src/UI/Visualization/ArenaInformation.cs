using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

namespace ELDENIA.Arena.UI.Visualization
{
  /// <summary>
  /// Holds the simulation controls and responses shown in the GUI, as two lists. ReadXML fills them
  /// from XML text and ReadOptQuestInfo fills them from OptQuestInfo records. Both methods only
  /// append, so calling either one again adds entries after the existing ones.
  /// </summary>
  public class ArenaInformation
  {

    /// <summary>
    /// Element names that ReadXML matches against r.Name and ReadOptQuestInfo matches against
    /// OptQuestInfo.Type. The matching is exact and case-sensitive, so "resource" would not match
    /// "Resource".
    /// </summary>
    const string ELEMENT_RESOURCE = "Resource";
    const string ELEMENT_VARCONTROL = "VariableControl";
    const string ELEMENT_VARRESPONSE = "VariableResponse";
    const string ELEMENT_DSTAT = "DStat";
    const string ELEMENT_CSTAT = "CStat";
    const string ELEMENT_TALLY = "Tally";
    const string ELEMENT_COUNTER = "Counter";
    const string ELEMENT_OUTPUT = "Output";

    /// <summary>
    /// Attribute names read from the matched elements. Each is looked up with the reader indexer,
    /// which returns null when the element does not carry that attribute.
    /// </summary>
    const string ATTR_NAME = "name";
    const string ATTR_NUMBER = "number";
    const string ATTR_CATEGORY= "category";
    const string ATTR_INITCAP   = "initialcapacity";
    const string ATTR_CLEAR     = "clearoption";
    const string ATTR_STARTINDEX = "startingvariableindex";
    const string ATTR_ENDINDEX = "endingvariableindex";
    const string ATTR_NUMDIMS = "numdimensions";
    const string ATTR_LOWERLIMIT1 = "firstlowerlimit";
    const string ATTR_UPPERLIMIT1 = "firstupperlimit";
    const string ATTR_LOWERLIMIT2 = "secondlowerlimit";
    const string ATTR_UPPERLIMIT2 = "secondupperlimit";
    const string ATTR_INITVALUE = "initialvalue";
    const string ATTR_DATATYPE = "datatype";
    const string ATTR_PROCESSID = "processID";

    /// <summary>
    /// Controls (Resource and VariableControl entries), in the order they were read. Both readers
    /// append here and nothing in this class clears the list.
    /// </summary>
    public List<SimulationVariable> SimulationVariables;
    /// <summary>
    /// Responses (VariableResponse, DStat, CStat, Tally, Counter and Output entries), in the order
    /// they were read. Like SimulationVariables, this list is only appended to.
    /// </summary>
    public List<SimulationOutput> SimulationOutputs;

    /// <summary>
    /// Creates both lists empty, so the readers can call Add on them without a null check.
    /// </summary>
    public ArenaInformation() 
    {
      SimulationVariables = new List<SimulationVariable>();
      SimulationOutputs = new List<SimulationOutput>();
    }


    /// <summary>
    /// Parses s as XML document text, not as a file path. Each recognised element with attributes
    /// becomes one entry in SimulationVariables or SimulationOutputs. Parsing stops at the first
    /// exception, and entries added before it stay in the lists.
    /// </summary>
    public void ReadXML(string s)
    {
      XmlTextReader r = new XmlTextReader(s, XmlNodeType.Document, null);
      // With no resolver, external references such as a DTD named in the text are not fetched.
      r.XmlResolver = null;
      // These variables are shared across loop iterations, but every case assigns a new object
      // before setting fields, so no values carry over from the previous element.
      SimulationOutput so = null;
      SimulationVariable sv = null;
      string val;

      try
      {
        // Read walks every node in document order, including nested ones. Start and end tags, text
        // and comments all come through here, but only element nodes are acted on below.
        while (r.Read())
        {

          // If the XML Element is one of the following, add it to the section
          if (r.NodeType == XmlNodeType.Element)
          {
            // Elements with any other name are passed over without error. A recognised element
            // with no attributes is also skipped by the HasAttributes check in each case.
            switch (r.Name)
            {
              case ELEMENT_RESOURCE:
                // Create the Resource item to the Variables list
                if (r.HasAttributes)
                {
                  sv = new SimulationVariable();
                  sv.Category = r[ATTR_CATEGORY];
                  // Only an explicitly empty category attribute becomes "None". A missing
                  // attribute gives null, which this comparison leaves as null.
                  if (sv.Category == "") sv.Category = "None";
                  sv.ControlName = r[ATTR_NAME];
                  sv.ControlType = SimulationVariable.SimulationVariableType.RESOURCE;
                  sv.ArrayType = SimulationVariable.ArenaVarElementType.SINGLEELEMENT;
                  // int.Parse throws if the number attribute is missing or not an integer. The
                  // outer catch reports that and reading stops.
                  sv.SymbolNumber = int.Parse(r[ATTR_NUMBER]);

                  val = r[ATTR_INITCAP];
                  // The exact text "Infinite" means unlimited capacity and maps to positive
                  // infinity. Anything else must parse as a double in the current culture, for
                  // example "3" gives 3.0.
                  if (string.Compare(val, "Infinite") == 0)
                    sv.CurrentValue = double.PositiveInfinity;
                  else
                    sv.CurrentValue = double.Parse(val);

                  SimulationVariables.Add(sv);
                }

                break;
              case ELEMENT_VARCONTROL:
                // Create the Variable item to the Variables list
                if (r.HasAttributes)
                {
                  sv = new SimulationVariable();
                  sv.Category = r[ATTR_CATEGORY];
                  if (sv.Category == "") sv.Category = "None";
                  sv.ControlName = r[ATTR_NAME];
                  sv.ControlType = SimulationVariable.SimulationVariableType.VARIABLE;
                  // An empty number attribute gives SymbolNumber -1. If the attribute is missing,
                  // val is null, val.Length throws, and the outer catch ends reading.
                  val = r[ATTR_NUMBER];
                  if (val.Length > 0) {
                    sv.SymbolNumber = int.Parse(val);
                  } else {
                    sv.SymbolNumber = -1;
                  }
                  sv.CurrentValue = 0;
                  // The initial value goes through the same "Infinite" check as a resource's
                  // capacity.
                  val = r[ATTR_INITVALUE];
                  if (string.Compare(val, "Infinite") == 0)
                    sv.CurrentValue = double.PositiveInfinity;
                  else
                    sv.CurrentValue = double.Parse(val);

                  // All seven index and dimension attributes are required here. Any one that is
                  // missing or non-numeric throws before the entry is added.
                  sv.StartIndex = int.Parse(r[ATTR_STARTINDEX]);
                  sv.EndIndex = int.Parse(r[ATTR_ENDINDEX]);
                  sv.NumDimensions = int.Parse(r[ATTR_NUMDIMS]);
                  sv.Dim1LowerLimit = int.Parse(r[ATTR_LOWERLIMIT1]);
                  sv.Dim1UpperLimit = int.Parse(r[ATTR_UPPERLIMIT1]);
                  sv.Dim2LowerLimit = int.Parse(r[ATTR_LOWERLIMIT2]);
                  sv.Dim2UpperLimit = int.Parse(r[ATTR_UPPERLIMIT2]);
                  // A positive dimension count marks an array. The array keeps the symbol number
                  // from the number attribute, or -1 if it was empty.
                  if (sv.NumDimensions > 0)
                  {
                    sv.ArrayType = SimulationVariable.ArenaVarElementType.ARRAY;
                  }
                  else
                  {
                    sv.ArrayType = SimulationVariable.ArenaVarElementType.SINGLEELEMENT;
                    // A scalar's symbol number is replaced by its starting index. For example,
                    // number="5", startingvariableindex="12" and numdimensions="0" leave
                    // SymbolNumber at 12.
                    sv.SymbolNumber = sv.StartIndex;
                  }
                  SimulationVariables.Add(sv);
                }

                break;
              case ELEMENT_VARRESPONSE:
                // Create the Variable item to the Outputs list
                if (r.HasAttributes)
                {
                  // A VariableResponse is read the same way as a VariableControl, except it has no
                  // initial value and is added to the outputs list.
                  so = new SimulationOutput();
                  so.Category = r[ATTR_CATEGORY];
                  if (so.Category == "") so.Category = "None";
                  so.ResponseName = r[ATTR_NAME];
                  so.ResponseType = SimulationOutput.SimulationOutputType.VARIABLE;
                  // Fixed as "Variable", because only the statistic elements below read a datatype
                  // attribute.
                  so.DataType = "Variable";
                  val = r[ATTR_NUMBER];
                  if (val.Length > 0) {
                    so.SymbolNumber = int.Parse(val);
                  } else {
                    so.SymbolNumber = -1;
                  }
                  // The same seven required index and dimension attributes as a VariableControl.
                  so.StartIndex = int.Parse(r[ATTR_STARTINDEX]);
                  so.EndIndex = int.Parse(r[ATTR_ENDINDEX]);
                  so.NumDimensions = int.Parse(r[ATTR_NUMDIMS]);
                  so.Dim1LowerLimit = int.Parse(r[ATTR_LOWERLIMIT1]);
                  so.Dim1UpperLimit = int.Parse(r[ATTR_UPPERLIMIT1]);
                  so.Dim2LowerLimit = int.Parse(r[ATTR_LOWERLIMIT2]);
                  so.Dim2UpperLimit = int.Parse(r[ATTR_UPPERLIMIT2]);
                  if (so.NumDimensions > 0)
                  {
                    so.ArrayType = SimulationOutput.ArenaOutElementType.ARRAY;
                  }
                  else
                  {
                    so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                    // As for controls, a scalar response takes its starting index as its symbol
                    // number, overriding the number attribute.
                    so.SymbolNumber = so.StartIndex;
                  }
                  SimulationOutputs.Add(so);
                }

                break;
              // DStat, CStat, Tally, Counter and Output are all read the same way and differ only
              // in ResponseType. Each is always a single element with a required numeric number
              // attribute.
              case ELEMENT_DSTAT:
                if (r.HasAttributes)
                {
                  so = new SimulationOutput();
                  so.Category = r[ATTR_CATEGORY];
                  if (so.Category == "") so.Category = "None";
                  so.ResponseName = r[ATTR_NAME];
                  so.ResponseType = SimulationOutput.SimulationOutputType.DSTAT;
                  so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                  so.SymbolNumber = int.Parse(r[ATTR_NUMBER]);
                  // The datatype and processID attributes are copied as strings without parsing.
                  // Either may be null if absent.
                  so.DataType = r[ATTR_DATATYPE];
                  so.ProcessID = r[ATTR_PROCESSID];
                  SimulationOutputs.Add(so);
                }
                break;
              case ELEMENT_CSTAT:
                if (r.HasAttributes)
                {
                  so = new SimulationOutput();
                  so.Category = r[ATTR_CATEGORY];
                  if (so.Category == "") so.Category = "None";
                  so.ResponseName = r[ATTR_NAME];
                  so.ResponseType = SimulationOutput.SimulationOutputType.CSTAT;
                  so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                  so.SymbolNumber = int.Parse(r[ATTR_NUMBER]);
                  so.DataType = r[ATTR_DATATYPE];
                  so.ProcessID = r[ATTR_PROCESSID];
                  SimulationOutputs.Add(so);
                }
                break;
              case ELEMENT_TALLY:
                if (r.HasAttributes)
                {
                  so = new SimulationOutput();
                  so.Category = r[ATTR_CATEGORY];
                  if (so.Category == "") so.Category = "None";
                  so.ResponseName = r[ATTR_NAME];
                  so.ResponseType = SimulationOutput.SimulationOutputType.TALLY;
                  so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                  so.SymbolNumber = int.Parse(r[ATTR_NUMBER]);
                  so.DataType = r[ATTR_DATATYPE];
                  so.ProcessID = r[ATTR_PROCESSID];
                  SimulationOutputs.Add(so);
                }
                break;
              case ELEMENT_COUNTER:
                if (r.HasAttributes)
                {
                  so = new SimulationOutput();
                  so.Category = r[ATTR_CATEGORY];
                  if (so.Category == "") so.Category = "None";
                  so.ResponseName = r[ATTR_NAME];
                  so.ResponseType = SimulationOutput.SimulationOutputType.COUNTER;
                  so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                  so.SymbolNumber = int.Parse(r[ATTR_NUMBER]);
                  so.DataType = r[ATTR_DATATYPE];
                  so.ProcessID = r[ATTR_PROCESSID];
                  SimulationOutputs.Add(so);
                }
                break;
              case ELEMENT_OUTPUT:
                if (r.HasAttributes)
                {
                  so = new SimulationOutput();
                  so.Category = r[ATTR_CATEGORY];
                  if (so.Category == "") so.Category = "None";
                  so.ResponseName = r[ATTR_NAME];
                  so.ResponseType = SimulationOutput.SimulationOutputType.OUTPUT;
                  so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                  so.SymbolNumber = int.Parse(r[ATTR_NUMBER]);
                  so.DataType = r[ATTR_DATATYPE];
                  so.ProcessID = r[ATTR_PROCESSID];
                  SimulationOutputs.Add(so);
                }
                break;
            }
          }

        }
      }
      catch (Exception ex)
      {
        // Any exception raised while reading is handed to OptQuestEx.ShowException and not
        // rethrown. The caller cannot tell a partial load from a complete one.
        OptQuestEx.ShowException(ex);
      }

    }
    /// <summary>
    /// Read the OptQuest Variable and Response lists from an OptQuest
    /// blackbox and load the info into the ArenaInformation class so that
    /// the GUI can display the information to the user. 
    /// </summary>
    public void ReadOptQuestInfo(List<OptQuestInfo> oqinfo)
    {
      SimulationVariable sv;
      SimulationOutput so;

      try
      {
        // The records are copied in list order. A null oqinfo, or a null item in it, throws, and
        // the exception is reported by the catch below.
        foreach (OptQuestInfo i in oqinfo)
        {
          switch (i.Type)
          {
            // No symbol number is assigned for resources from this source. Only the category, name
            // and initial value are copied over.
            case ELEMENT_RESOURCE:
               sv = new SimulationVariable();
                sv.Category = i.Category;
                if (sv.Category == "") sv.Category = "None";
                sv.ControlName = i.Name;
                sv.ControlType = SimulationVariable.SimulationVariableType.RESOURCE;
                sv.ArrayType = SimulationVariable.ArenaVarElementType.SINGLEELEMENT;
                // InitialValue is assigned directly, so there is no "Infinite" text check here,
                // unlike in ReadXML.
                sv.CurrentValue = i.InitialValue;
                SimulationVariables.Add(sv);
              break;

            // Copies the name, category, initial value and dimension limits. StartIndex and
            // EndIndex are not copied from the record.
            case ELEMENT_VARCONTROL:
              sv = new SimulationVariable();
                sv.Category = i.Category;
                if (sv.Category == "") sv.Category = "None";
                sv.ControlName = i.Name;
                sv.ControlType = SimulationVariable.SimulationVariableType.VARIABLE;
                sv.CurrentValue = i.InitialValue;
                sv.NumDimensions = i.NumDimensions;
                sv.Dim1LowerLimit = i.Dim1LowerLimit;
                sv.Dim1UpperLimit = i.Dim1UpperLimit;
                sv.Dim2LowerLimit = i.Dim2LowerLimit;
                sv.Dim2UpperLimit = i.Dim2UpperLimit;

                // Same rule as in ReadXML: a positive dimension count marks an array, otherwise
                // the entry is a single element.
                if (sv.NumDimensions > 0)
                {
                  sv.ArrayType = SimulationVariable.ArenaVarElementType.ARRAY;
                }
                else
                {
                  sv.ArrayType = SimulationVariable.ArenaVarElementType.SINGLEELEMENT;
                  // For a scalar this takes StartIndex from the new SimulationVariable itself,
                  // since nothing in this method sets it from the record.
                  sv.SymbolNumber = sv.StartIndex;
                }
                SimulationVariables.Add(sv);
              break;

              // Mirrors the VariableControl case for responses, without an initial value, and adds
              // the entry to SimulationOutputs.
              case ELEMENT_VARRESPONSE:
                so = new SimulationOutput();
                so.Category = i.Category;
                if (so.Category == "") so.Category = "None";
                so.ResponseName = i.Name;
                so.ResponseType = SimulationOutput.SimulationOutputType.VARIABLE;
                so.DataType = "Variable";
                so.NumDimensions = i.NumDimensions;
                so.Dim1LowerLimit = i.Dim1LowerLimit;
                so.Dim1UpperLimit = i.Dim1UpperLimit;
                so.Dim2LowerLimit = i.Dim2LowerLimit;
                so.Dim2UpperLimit = i.Dim2UpperLimit;

                if (so.NumDimensions > 0)
                {
                  so.ArrayType = SimulationOutput.ArenaOutElementType.ARRAY;
                }
                else
                {
                  so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                  // As with controls, the scalar symbol number comes from the new object's own
                  // StartIndex.
                  so.SymbolNumber = so.StartIndex;
                }
                SimulationOutputs.Add(so);
              break;

              // The statistic cases copy DataType and ProcessID from the record. As with
              // resources, no symbol number is assigned here.
              case ELEMENT_DSTAT:
                so = new SimulationOutput();
                so.Category = i.Category;
                if (so.Category == "") so.Category = "None";
                so.ResponseName = i.Name;
                so.ResponseType = SimulationOutput.SimulationOutputType.DSTAT;
                so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                so.DataType = i.DataType;
                so.ProcessID = i.ProcessID;
                SimulationOutputs.Add(so);
              break;

              case ELEMENT_CSTAT:
                so = new SimulationOutput();
                so.Category = i.Category;
                if (so.Category == "") so.Category = "None";
                so.ResponseName = i.Name;
                so.ResponseType = SimulationOutput.SimulationOutputType.CSTAT;
                so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                so.DataType = i.DataType;
                so.ProcessID = i.ProcessID;
                SimulationOutputs.Add(so);
              break;
            
              case ELEMENT_TALLY:
                so = new SimulationOutput();
                so.Category = i.Category;
                if (so.Category == "") so.Category = "None";
                so.ResponseName = i.Name;
                so.ResponseType = SimulationOutput.SimulationOutputType.TALLY;
                so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                so.DataType = i.DataType;
                so.ProcessID = i.ProcessID;
                SimulationOutputs.Add(so);
              break;
            
              case ELEMENT_COUNTER:
                so = new SimulationOutput();
                so.Category = i.Category;
                if (so.Category == "") so.Category = "None";
                so.ResponseName = i.Name;
                so.ResponseType = SimulationOutput.SimulationOutputType.COUNTER;
                so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                so.DataType = i.DataType;
                so.ProcessID = i.ProcessID;
                SimulationOutputs.Add(so);
              break;
              // Output is handled like the other statistic types and differs only in ResponseType.
              case ELEMENT_OUTPUT:
                so = new SimulationOutput();
                so.Category = i.Category;
                if (so.Category == "") so.Category = "None";
                so.ResponseName = i.Name;
                so.ResponseType = SimulationOutput.SimulationOutputType.OUTPUT;
                so.ArrayType = SimulationOutput.ArenaOutElementType.SINGLEELEMENT;
                so.DataType = i.DataType;
                so.ProcessID = i.ProcessID;
                SimulationOutputs.Add(so);
              break;
          }
        }
      }
      catch (Exception ex)
      {
        // Reported the same way as in ReadXML. Records processed before the failure remain in the
        // lists.
        OptQuestEx.ShowException(ex);
      }


    }


  }
}
