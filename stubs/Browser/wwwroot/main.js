// Stands in for the C#-to-JavaScript translator's runtime binding and loader script: starts the
// client on .NET's WebAssembly runtime, gives its C# side the page's objects, and lets resource.js
// hand its strings to the application.
import { dotnet } from './_framework/dotnet.js';

const { setModuleImports, getAssemblyExports, getConfig, runMain } = await dotnet.create();

setModuleImports('browser', {
    get: (o, n) => o[n],
    set: (o, n, v) => { o[n] = v; },
    call: (o, n, a) => o[n](...a),
    create: (n, a) => new globalThis[n](...a),
    list: (o, n) => Array.from(o[n] ?? []),
    listen: (o, n, k, cb) => { o.addEventListener(n, cb); ((o.__listeners ??= {})[n + ' ' + k] ??= []).push(cb); },
    unlisten: (o, n, k) => { const f = o.__listeners?.[n + ' ' + k]?.shift(); if (f) o.removeEventListener(n, f); },
    func: cb => (...a) => cb(a),
    hookConsole: cb => {
        const plog = console.log, pwarn = console.warn;
        console.log = m => { plog(m); cb(String(m), 100); };
        console.warn = m => { pwarn(m); cb(String(m), 300); };
        plog('U4490-05: log hook installed.');
    }
});

const exports = await getAssemblyExports(getConfig().mainAssemblyName);
globalThis.DORSANIA = { Application: { Instance: { LoadResource: r => exports.Host.LoadResource(JSON.stringify(r)) } } };

await runMain();
