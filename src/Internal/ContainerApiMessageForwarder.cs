using System.Collections.Generic;
using torneTec.SystemDesk.Components.ContainerManagement.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using ApiSeverity = torneTec.SystemDesk.ContainerManager.ContainerApi.Messages.Severity;
using Severity = torneTec.SystemDesk.Core.Severity;
using RawMessage = torneTec.SystemDesk.Core.RawMessage;

namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
  /// <summary>
  /// This class is used to map the container api messages to the <see cref="RawMessage"/>'s
  /// </summary>
  internal class ContainerApiMessageForwarder
  {
    /// <summary>
    /// Gets or sets the batch mode of the message pool.
    /// </summary>
    public static bool BatchMode
    {
      get
      {
        return MessagePool.BatchMode;
      }

      set
      {
        MessagePool.BatchMode = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether any warning was submitted recently.
    /// </summary>
    public static bool AnyWarning
    {
      get
      {
        return MessagePool.RootMessageContext.AnyWarning;
      }
    }

    /// <summary>
    /// Gets a value indicating whether any error was submitted recently.
    /// </summary>
    public static bool AnyError
    {
      get
      {
        return MessagePool.RootMessageContext.AnyError;
      }
    }

    /// <summary>
    /// Removes all pending messages.
    /// </summary>
    public static void Clear()
    {
      MessagePool.Clear();
    }

    /// <summary>
    /// Submit messages includes its hierarchy of forwarded messages if not in batch mode
    /// </summary>
    /// <returns>true if an error was found</returns>
    public static bool SubmitApiRootMessage()
    {
      return SubmitApiMessages(MessagePool.RootMessageContext, false);
    }

    /// <summary>
    /// Submits the API root message or a message context with its hierarchy of messages.
    /// </summary>
    /// <param name="apiContext">The api context.</param>
    /// <param name="hideMessage">if set to <c>true</c> [hide message].</param>
    /// <returns>
    /// true if an error was found
    /// </returns>
    public static bool SubmitApiMessages(IMessageContext apiContext, bool hideMessage)
    {
      // Empty contexts are pruned first so they count neither as children nor toward the early
      // return.
      apiContext.RemoveEmptyMessageContexts();

      if (apiContext.Children.Count == 0)
      {
        // With nothing left, no message is submitted and the pool is not cleared.
        return false;
      }

      IRawMessage rootMessage;
      if (apiContext == MessagePool.RootMessageContext && apiContext.Children.Count == 1)
      {
        // A root context holding a single child is replaced by that child, so the user sees that
        // message directly rather than a wrapper around it. The summary text then applies only if
        // that child is itself a context.
        rootMessage = apiContext.Children[0];
      }
      else
      {
        rootMessage = apiContext;
      }

      int numOfErrors = 0;
      int numOfWarnings = 0;

      string rootErroText = null;

      // Create a root message
      if (rootMessage is IMessageContext)
      {
        // For a context the counts come from the context itself; for a plain message they are 0 or
        // 1, from its own severity.
        numOfErrors = (rootMessage as IMessageContext).NumOfErrors;
        numOfWarnings = (rootMessage as IMessageContext).NumOfWarnings;

        if (numOfErrors > 0 && numOfWarnings > 0)
        {
          rootErroText = string.Format("{0} errors and {1} warnings detected.", numOfErrors, numOfWarnings);
        }
        else if (numOfErrors > 0)
        {
          rootErroText = string.Format("{0} errors detected.", numOfErrors);
        }
        else if (numOfWarnings > 0)
        {
          rootErroText = string.Format("{0} warnings detected.", numOfWarnings);
        }
      }
      else
      {
        // Error, SevereError and FatalError all count as errors, so any of them makes the method
        // return true.
        if (rootMessage.Severity == ApiSeverity.Error
          || rootMessage.Severity == ApiSeverity.SevereError
          || rootMessage.Severity == ApiSeverity.FatalError)
        {
          numOfErrors = 1;
        }
        else if (rootMessage.Severity == ApiSeverity.Warning)
        {
          numOfWarnings = 1;
        }
      }

      RawMessage myRootMessage = new StandardContainerApiMessage();
      // Severity is mapped by enum name, so both enums must have a member with each name used or
      // Enum.Parse throws.
      myRootMessage.Severity = (Severity)System.Enum.Parse(typeof(Severity), rootMessage.Severity.ToString());
      myRootMessage.MessageCode = rootMessage.MessageCode;
      myRootMessage.MainModuleNumber = rootMessage.MainModuleNumber;
      myRootMessage.SubModuleNumber = rootMessage.SubModuleNumber;
      myRootMessage.ModuleName = rootMessage.ModuleName;

      // The bare root gets only the summary, e.g. "2 errors and 1 warnings detected."; a context
      // with a single parameter gets it appended, e.g. "Import (2 errors detected.)".
      if (rootMessage == MessagePool.RootMessageContext && !string.IsNullOrEmpty(rootErroText))
      {
        myRootMessage.AddParameter(rootErroText);
      }
      else if (!string.IsNullOrEmpty(rootErroText) && rootMessage.Parameters.Count == 1)
      {
        myRootMessage.AddParameter(rootMessage.Parameters[0].Value.ToString() + " (" + rootErroText + ")");
      }
      else
      {
        // ConvertIParameterList returns null for null input, which would make this loop throw.
        ICollection<IParameterListItem> list = ConvertIParameterList(rootMessage.Parameters);
        foreach (IParameterListItem item in list)
        {
          myRootMessage.AddParameter(item.Value.ToString(), item.LinkInfo);
        }
      }

      bool hasChildren = false;
      if (rootMessage is IMessageContext)
      {
        // submit messages recursive
        foreach (IRawMessage message in (rootMessage as IMessageContext).Children)
        {
          hasChildren = true;
          RawMessage myMessage = new StandardContainerApiMessage();
          ICollection<IParameterListItem> convertedList = ConvertIParameterList(message.Parameters);
          myMessage.Severity = (Severity)System.Enum.Parse(typeof(Severity), message.Severity.ToString());
          myMessage.MessageCode = message.MessageCode;
          myMessage.MainModuleNumber = message.MainModuleNumber;
          myMessage.SubModuleNumber = message.SubModuleNumber;
          myMessage.ModuleName = message.ModuleName;
          foreach (IParameterListItem item in convertedList)
          {
            myMessage.AddParameter(item.Value.ToString(), item.LinkInfo);
          }

          // submit Child
          if (message is IMessageContext)
          {
            // Only grandchildren are handed to SubmitApiChildMessage; the direct children are
            // converted above so that myMessage is their parent.
            foreach (IRawMessage subMessage in (message as IMessageContext).Children)
            {
              // submit submessages
              // The following method is recursive
              SubmitApiChildMessage(subMessage, myMessage);
            }
          }

          myRootMessage.AddChild(myMessage);
        }
      }

      // Messages are displayed only when a warning occurred and the caller did not ask to hide
      // them; otherwise they are submitted silently. The details view is opened only when there
      // are child messages.
      if (apiContext.AnyWarning && hideMessage == false)
      {
        if (hasChildren)
        {
          myRootMessage.Submit().ShowDetails().Display();
        }
        else
        {
          myRootMessage.Submit().Display();
        }
      }
      else
      {
        myRootMessage.Submit();
      }

      // The pool is cleared after every submit, so the same messages are never sent twice and the
      // AnyError and AnyWarning flags reset.
      MessagePool.Clear();

      return numOfErrors > 0;
    }

    /// <summary>
    /// Submits the API child message.
    /// </summary>
    /// <param name="apiMessage">The api message.</param>
    /// <param name="parentMessage">The parent message.</param>
    private static void SubmitApiChildMessage(IRawMessage apiMessage, RawMessage parentMessage)
    {
      // create child raw message
      RawMessage childMessage = new StandardContainerApiMessage();

      // convert parameters
      ICollection<IParameterListItem> convertedList = ConvertIParameterList(apiMessage.Parameters);

      // Here the name is parsed as the API enum and then cast, so the core severity follows the
      // numeric value, not the name as above.
      childMessage.Severity = (Severity)System.Enum.Parse(typeof(ApiSeverity), apiMessage.Severity.ToString());
      childMessage.MessageCode = apiMessage.MessageCode;
      childMessage.MainModuleNumber = apiMessage.MainModuleNumber;
      childMessage.SubModuleNumber = apiMessage.SubModuleNumber;
      childMessage.ModuleName = apiMessage.ModuleName;

      foreach (IParameterListItem item in convertedList)
      {
        if (item.Value == null)
        {
          // A null value is replaced by the text "(null)" so ToString below cannot throw.
          item.Value = "(null)";
        }

        childMessage.AddParameter(item.Value.ToString(), item.LinkInfo);
      }

      // A null parent leaves the child message unattached.
      if (parentMessage != null)
      {
        parentMessage.AddChild(childMessage);
      }

      if (apiMessage is IMessageContext)
      {
        IMessageContext messageContext = apiMessage as IMessageContext;

        // recursion
        foreach (IRawMessage message in messageContext.Children)
        {
          SubmitApiChildMessage(message, childMessage);
        }
      }
    }

    /// <summary>
    /// Converts the IParameterList
    /// </summary>
    /// <param name="input">The api type.</param>
    /// <returns>The core type.</returns>
    public static ICollection<IParameterListItem> ConvertIParameterList(IList<IParameterListItem> input)
    {
      if (input != null)
      {
        ICollection<IParameterListItem> returnValue = new List<IParameterListItem>();
        foreach (IParameterListItem item in input)
        {
          returnValue.Add(ConvertParameterListItem(item));
        }

        return returnValue;
      }

      return null;
    }

    /// <summary>
    /// Converts the IParameterListItem.
    /// </summary>
    /// <param name="input">The api type.</param>
    /// <returns>The core type.</returns>
    static ParameterListItem ConvertParameterListItem(IParameterListItem input)
    {
      // Only LinkInfo and Value are copied into a new item, so setting Value afterwards leaves the
      // API item unchanged.
      return new ParameterListItem(null) { LinkInfo = input.LinkInfo, Value = input.Value };
    }
  }
}
