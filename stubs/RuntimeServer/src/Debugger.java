// Part of the stand-in for the app runtime server (see RuntimeServer.java): the microflow debugger
// endpoint at /debugger/ on the runtime port, speaking the protocol of
// src/MicroFlows/Debugger/DebuggerClient.cs. It is closed (404) until the admin call
// enable_debugger sets its password. Sessions, breakpoints and event polling are real; since the
// stand-in runs no microflows, no microflow ever pauses, so the commands on a paused microflow
// answer that there is none.
import com.sun.net.httpserver.HttpExchange;

import java.io.IOException;
import java.util.ArrayList;
import java.util.Collections;
import java.util.LinkedHashMap;
import java.util.List;
import java.util.Map;
import java.util.UUID;
import java.util.concurrent.BlockingQueue;
import java.util.concurrent.LinkedBlockingQueue;
import java.util.concurrent.TimeUnit;

final class Debugger {
    private static final int POLL_WAIT_SECONDS = 30;

    private final RuntimeServer server;
    private volatile String password;
    private String sessionToken;
    private BlockingQueue<Map<String, Object>> events;
    private final Map<String, Map<String, Object>> breakpoints = new LinkedHashMap<>();

    Debugger(RuntimeServer server) {
        this.server = server;
    }

    void enable(String password) {
        this.password = password;
    }

    void handle(HttpExchange exchange) throws IOException {
        if (password == null) {
            RuntimeServer.reply(exchange, 404, Map.of("status", 1, "message", "There is no debugger"));
            return;
        }
        if (!RuntimeServer.checkPassword(exchange, "X-Debugger-Authentication", password)) {
            RuntimeServer.reply(exchange, 401, Map.of("status", 1, "message", "Access denied"));
            return;
        }
        Map<String, Object> reply = new LinkedHashMap<>();
        try {
            @SuppressWarnings("unchecked")
            Map<String, Object> request = (Map<String, Object>) Json.parse(RuntimeServer.readBody(exchange));
            String action = String.valueOf(request.get("action"));
            @SuppressWarnings("unchecked")
            Map<String, Object> params = request.get("params") instanceof Map
                    ? (Map<String, Object>) request.get("params") : Collections.emptyMap();
            Object result = action.equals("start_session")
                    ? startSession(params)
                    : sessionAction(action, (String) request.get("session_token"), params);
            reply.put("status", 0);
            reply.put("message", "");
            reply.put("result", result);
        } catch (ClientError e) {
            reply.put("status", 2);
            reply.put("message", e.getMessage());
        } catch (Exception e) {
            reply.put("status", 1);
            reply.put("message", String.valueOf(e));
        }
        RuntimeServer.reply(exchange, 200, reply);
    }

    @SuppressWarnings("unchecked")
    private synchronized Map<String, Object> startSession(Map<String, Object> params) {
        if (events != null)
            events.add(Map.of("type", "session_takeover"));
        sessionToken = UUID.randomUUID().toString();
        events = new LinkedBlockingQueue<>();
        breakpoints.clear();
        Object list = params.get("breakpoints");
        if (list instanceof List)
            for (Object breakpoint : (List<Object>) list)
                addBreakpoint((Map<String, Object>) breakpoint);
        server.log("INFO", "Debugger", "Debug session started with " + breakpoints.size() + " breakpoints");

        Map<String, Object> result = new LinkedHashMap<>();
        result.put("session_token", sessionToken);
        result.put("runtime_version", server.runtimeVersion());
        result.put("project_id", server.projectId());
        result.put("paused_microflows", new ArrayList<>());
        return result;
    }

    private void addBreakpoint(Map<String, Object> breakpoint) {
        breakpoints.put(String.valueOf(breakpoint.get("object_id")), breakpoint);
    }

    private Object sessionAction(String action, String token, Map<String, Object> params) throws InterruptedException {
        BlockingQueue<Map<String, Object>> sessionEvents;
        synchronized (this) {
            if (sessionToken == null || !sessionToken.equals(token))
                throw new ClientError("There is no debug session with this token.");
            sessionEvents = events;
        }
        Map<String, Object> result = new LinkedHashMap<>();
        switch (action) {
            case "poll_events":
                // Waits for the first event outside the lock, then takes whatever else is queued.
                List<Map<String, Object>> list = new ArrayList<>();
                Map<String, Object> first = sessionEvents.poll(POLL_WAIT_SECONDS, TimeUnit.SECONDS);
                if (first != null) {
                    list.add(first);
                    sessionEvents.drainTo(list);
                }
                result.put("events", list);
                return result;
            case "stop_session":
                synchronized (this) {
                    sessionEvents.add(Map.of("type", "stop_debugging"));
                    sessionToken = null;
                    events = null;
                    breakpoints.clear();
                }
                server.log("INFO", "Debugger", "Debug session stopped");
                return result;
            case "add_breakpoint":
                synchronized (this) {
                    addBreakpoint(params);
                }
                server.log("DEBUG", "Debugger", "Breakpoint added at " + params.get("object_id") + " in " + params.get("microflow_name"));
                result.put("success", true);
                result.put("message", "");
                return result;
            case "remove_breakpoint":
                synchronized (this) {
                    if (breakpoints.remove(String.valueOf(params.get("object_id"))) == null)
                        throw new ClientError("There is no breakpoint at " + params.get("object_id") + ".");
                }
                server.log("DEBUG", "Debugger", "Breakpoint removed at " + params.get("object_id"));
                return result;
            case "step_into":
            case "step_over":
            case "step_out":
            case "continue":
            case "get_object":
            case "get_list":
            case "get_object_from_list":
                throw new ClientError("No microflow is paused with debug id " + params.get("debug_id") + ".");
            default:
                throw new IllegalArgumentException("Unknown action: " + action);
        }
    }

    private static final class ClientError extends RuntimeException {
        ClientError(String message) {
            super(message);
        }
    }
}
