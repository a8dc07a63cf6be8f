/*
 * Tests extension methods: Match, OnSuccess and OnFailure on Try values from Do.Sync,
 * Uri.IsAvailable on a local file, and Process.Is64Bit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Common.Extensions;
using Common.Util;
using Xunit;

namespace SoftwareUpdater.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void TryExtensionsFollowTheResultOfDoSync()
        {
            List<string> calls = new List<string>();

            Try<int> success = Do.Sync(() => 42);
            success.Match(error => calls.Add("error"), value => calls.Add("match " + value));
            success.OnSuccess(value => calls.Add("success " + value));
            success.OnFailure(error => calls.Add("failure"));

            Try failure = Do.Sync(() => { throw new InvalidOperationException("boom"); });
            failure.Match(error => calls.Add("match " + error.Message), () => calls.Add("no error"));
            failure.OnSuccess(() => calls.Add("success"));
            failure.OnFailure(error => calls.Add("failure " + error.Message));

            // Each result fires only the branch that fits it, the success its value branch and
            // OnSuccess and the failure its error branch and OnFailure, giving exactly these four
            // entries in call order.
            Assert.Equal(new[] { "match 42", "success 42", "match boom", "failure boom" }, calls);
        }

        [Fact]
        public void UriIsAvailableForAnExistingFileOnly()
        {
            string path = Path.GetTempFileName();

            // GetTempFileName creates the file, so its file URI is available until the file is
            // deleted.
            Assert.True(new Uri(path).IsAvailable());
            System.IO.File.Delete(path);
            Assert.False(new Uri(path).IsAvailable());
        }

        [Fact]
        public void ProcessIs64BitMatchesTheRuntime()
        {
            Assert.Equal(Environment.Is64BitProcess, Process.GetCurrentProcess().Is64Bit());
        }
    }
}
